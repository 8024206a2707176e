/*
 * Lets a console drive the game on the stubbed Unity engine. Start builds build index 0 with the
 * menu and level builders and runs one frame, and Main prints the screen and then reads lines
 * until input runs out or the game quits. Do turns each line into held keys, mouse movement, a
 * button click or a slider value, runs frames through Engine.Frame and answers with Screen. The
 * type and dropdown commands instead try a TextMeshPro validator or a DropdownSample on its own
 * and answer with the text it gives. Screen reads only objects that GameObject.Find sees as
 * active, so hidden panels leave no trace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game as Unity would, driven by typed lines, one command a line; after each it prints what the
/// screen would show. The commands are in the README.
/// </summary>
public static class Host
{
    static readonly string[] panels = { "settingsP", "pauseP", "endP", "winP", "questP" };

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        // Echoing each line puts the command above its answer; the loop ends when input runs out
        // or when Application.Quit sets Engine.quit.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Do(line));
        }
    }

    public static void Start()
    {
        Engine.Run(Scenes.Menu, Scenes.Level);
        Engine.Frame();
    }

    /// <summary>Carries out one typed line and tells what the screen shows.</summary>
    public static string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture reads 0.5 the same in every locale; a missing or unreadable word
        // throws, and Main does not catch it.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "hold":
                // Key names must match KeyCode exactly. For example, "hold W+LeftShift 1.5" holds
                // both keys for round(1.5 / 0.02) = 75 frames, and the extra frame after release
                // lets GetKeyUp be seen.
                var keys = words[1].Split('+').Select(Enum.Parse<KeyCode>).ToList();
                keys.ForEach(k => Input.Hold(k, true));
                Frames(words.Length > 2 ? Number(2) : 0f);
                keys.ForEach(k => Input.Hold(k, false));
                Frames(0f);
                break;
            case "mouse":
                // Input clears the mouse axes at the end of every frame, so the move lasts one
                // frame.
                Input.Move(Number(1), Number(2));
                Frames(0f);
                break;
            case "click":
                // Find sees only active objects, so a button on a hidden panel is reported as
                // missing.
                var button = GameObject.Find(words[1])?.GetComponent<Button>();
                if (button == null) return "no button " + words[1] + " on the screen";
                button.onClick.Invoke();
                Frames(0f);
                break;
            case "slider":
                var slider = GameObject.Find(words[1])?.GetComponent<Slider>();
                if (slider == null) return "no slider " + words[1] + " on the screen";
                slider.value = Number(2);
                Frames(0f);
                break;
            case "wait":
                Frames(Number(1));
                break;
            case "type":
                TMP_InputValidator validator = words[1] == "phone" ? new TMP_PhoneNumberValidator() : new TMP_DigitValidator();
                string text = "";
                int pos = 0;
                // The words are rejoined with single spaces, so runs of spaces shrink to one; any
                // kind but phone uses the digit validator.
                foreach (char c in string.Join(" ", words.Skip(2))) validator.Validate(ref text, ref pos, c);
                return "text: " + text;
            case "dropdown":
                return Dropdowns((int)Number(1), (int)Number(2));
            default:
                return "commands: hold KEY[+KEY...] [seconds], mouse DX DY, click NAME, slider NAME VALUE, wait SECONDS, type digit|phone TEXT, dropdown A B";
        }
        return Screen();
    }

    /// <summary>Runs the frames of so many seconds, one at least.</summary>
    static void Frames(float seconds)
    {
        // Zero seconds still runs one frame, and 1 second runs round(1 / 0.02) = 50 frames; the
        // loop stops early once the game quits.
        for (int i = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime)); i > 0 && !Engine.quit; i--) Engine.Frame();
    }

    /// <summary>A DropdownSample with its two dropdowns set; its button clicked.</summary>
    static string Dropdowns(int withoutPlaceholder, int withPlaceholder)
    {
        var go = new GameObject("DropdownSample");
        var sample = go.AddComponent<DropdownSample>();
        var text = new GameObject("Text", go).AddComponent<TextMeshProUGUI>();
        Scenes.Set(sample, "text", text);
        var plain = new GameObject("Dropdown", go).AddComponent<TMP_Dropdown>();
        var placeholder = new GameObject("Dropdown with placeholder", go).AddComponent<TMP_Dropdown>();
        plain.value = withoutPlaceholder;
        placeholder.value = withPlaceholder;
        Scenes.Set(sample, "dropdownWithoutPlaceholder", plain);
        Scenes.Set(sample, "dropdownWithPlaceholder", placeholder);
        var button = new GameObject("Button", go).AddComponent<Button>();
        button.onClick.AddListener(sample.OnButtonClick);
        // The click runs with no frame in between, so the engine gives DropdownSample no Awake or
        // Start first; Destroy only queues the object, which goes at the next frame.
        button.onClick.Invoke();
        UnityEngine.Object.Destroy(go);
        return "text: " + text.text.Replace("\n", " / ");
    }

    public static string Screen()
    {
        if (Engine.quit) return "quit";
        var parts = new List<string> { "scene " + Engine.sceneIndex };
        var stats = GameObject.Find("Stats")?.GetComponent<StatsMain>();
        if (stats != null) parts.Add(stats.gameState.ToString());
        var hud = GameObject.Find("hps");
        if (hud != null)
            parts.Add("hud: " + string.Join(", ", Enumerable.Range(0, hud.transform.childCount)
                .Select(i => hud.transform.GetChild(i).GetComponent<TMP_Text>()).Where(t => t != null).Select(t => t.name + " " + t.text)));
        parts.Add("panels: " + string.Join(" ", panels.Where(p => GameObject.Find(p) != null)));
        foreach (var name in new[] { "sensS", "volumeS" })
            if (GameObject.Find(name) is GameObject slider) parts.Add(name + " " + slider.GetComponent<Slider>().value.ToString(CultureInfo.InvariantCulture));
        parts.Add("cursor " + Cursor.lockState);
        if (stats != null) parts.Add("sky " + RenderSettings.skybox?.name);
        if (GameObject.Find("Player") is GameObject player) parts.Add("player " + player.transform.position);
        return string.Join(" | ", parts);
    }
}
