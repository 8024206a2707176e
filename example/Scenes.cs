/*
 * Builds the menu and the level entirely in code, creating GameObjects, adding the game's
 * components and filling their fields the way a scene file would. Public fields are assigned
 * directly, while non-public ones go through Set by reflection. Small helpers make each piece:
 * Place, Box, Off, Button, Text and Sound. Box takes world coordinates, so every number in Level
 * can be read as a world position and size. Spot lays out the item groups around the spawn, and
 * Rope places the rope triggers. Item and rope triggers share layer 8, which is also the bit in
 * Interaction's mask.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part for the two scenes: build index 0, the menu, and 1, the level. Each holds only the objects
/// that the scripts look up or that play needs, with their fields set as a scene file sets them.
/// </summary>
public static class Scenes
{
    /// <summary>The layer of what Interaction's ray may use: items and the rope.</summary>
    public const int CollectableLayer = 8;

    /// <summary>
    /// Each call makes a new set of objects, so calling it twice leaves two menus.
    /// </summary>
    public static void Menu()
    {
        var menu = new GameObject("Menu");
        var stats = menu.AddComponent<StatsMenu>();
        var canvas = new GameObject("Canvas");
        // Created before the resetProgress button, which is parented to this hidden panel and so
        // starts hidden with it.
        var settingsP = Off("settingsP", canvas);
        Set(stats, "go", Button("go", canvas));
        Set(stats, "settings", Button("settings", canvas));
        Set(stats, "exit", Button("exit", canvas));
        Set(stats, "resetProgress", Button("resetProgress", settingsP));
        Set(stats, "settingsP", settingsP);
        Set(stats, "sensS", new GameObject("sensS", settingsP).AddComponent<Slider>());
        Set(stats, "volumeS", new GameObject("volumeS", settingsP).AddComponent<Slider>());
        // One each of SoundsMenu: env0, env1, menu (the click).
        Set(stats, "sounds", new[] { Sound(menu, true), Sound(menu, true), Sound(menu, false) });
        // One volume per entry of sounds, by index: the two looping sources get 1 and 0.8, and the
        // click gets 0.5.
        Set(stats, "_volumes", new[] { 1f, 0.8f, 0.5f });
    }

    /// <summary>
    /// The player stands at (0, 1, 0) facing +z, inside the shelter, amid a ring of items 1 m away:
    /// roots ahead (0°), mushrooms 45°, the cherry bushes 90°, oil 135°, flint 180°, the stick 225° and the
    /// rope trigger 270° (turning right). Right (+x): wet floor from x 4, WetDeath from x 12. Left (-x): the
    /// low ceiling from x -4 to -8, deadWater from x -11. Behind (-z): the pit from z -5, the DeadMark over it,
    /// spikes at its floor. The rope's ledge is at (22.5, 32.3, -3.7), its rope 1 m to -x, the Finish 2 m to +x.
    /// </summary>
    public static void Level()
    {
        var statsObject = new GameObject("Stats");
        var stats = statsObject.AddComponent<StatsMain>();
        // Sources with playing true start at build time, with their volume set first; the others
        // wait for the game to play them.
        stats.uiSound = Sound(statsObject, false);
        stats.stepsSound = Sound(statsObject, true, 0.8f);
        stats.stepsWetSound = Sound(statsObject, true, 0.8f);
        stats.ropeSetSound = Sound(statsObject, false);
        stats.ropeUseSound = Sound(statsObject, false);
        stats.finishSound = Sound(statsObject, false);
        // The steps entries are the same AudioSource objects as the fields above, so anything done
        // through this array also affects stepsSound and stepsWetSound.
        stats.soundsForPause = new[] { Sound(statsObject, true, 0.6f), stats.stepsSound, stats.stepsWetSound };
        stats.rootsCount = 3;
        stats.mushroomsCount = 2;
        stats.bushesCount = 1;

        var canvas = new GameObject("Canvas");
        var pauseP = Off("pauseP", canvas);
        Set(stats, "pauseP", pauseP);
        Set(stats, "resumeB", Button("resumeB", pauseP));
        Set(stats, "settingsB", Button("settingsB", pauseP));
        Set(stats, "exit1B", Button("exit1B", pauseP));
        var settingsP = Off("settingsP", canvas);
        Set(stats, "settingsP", settingsP);
        Set(stats, "sensS", new GameObject("sensS", settingsP).AddComponent<Slider>());
        Set(stats, "volumeS", new GameObject("volumeS", settingsP).AddComponent<Slider>());
        var endP = Off("endP", canvas);
        Set(stats, "endP", endP);
        Set(stats, "regoB", Button("regoB", endP));
        Set(stats, "exit2B", Button("exit2B", endP));
        Set(stats, "winP", Off("winP", canvas));
        stats.questP = Off("questP", canvas);
        stats.hps = Off("hps", canvas);

        var cutscene = new GameObject("Cutscene").AddComponent<Animation>();
        cutscene.length = 15f;
        // Play marks the clip as playing until Time.time passes the current time plus 15 seconds.
        cutscene.Play();
        stats.cutSceneAnim = cutscene;
        stats.finishAnim = new GameObject("FinishAnimation").AddComponent<Animation>();
        stats.finishAnim.length = 3f;
        stats.cutsceneCam = new GameObject("cutsceneCam");
        stats.tunnelLight = Off("tunnelLight", null);

        var player = Place(new GameObject("Player"), 0f, 1f, 0f);
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        // The box is centred at world y 1 with height 2, so it spans y 0 to 2 and its bottom sits
        // on the ground's top at y 0.
        Box(player, 0f, 1f, 0f, 0.6f, 2f, 0.6f, false);
        var controller = player.AddComponent<Controller>();
        player.AddComponent<Inputs>();
        var hero = player.AddComponent<Player>();
        player.AddComponent<VarStates>();
        player.AddComponent<VarInputMove>();
        player.AddComponent<VarJump>();
        var interaction = player.AddComponent<Interaction>();
        var body = Place(new GameObject("body", player), 0f, 1f, 0f);
        Place(new GameObject("head", body), 0f, 1.6f, 0f);
        var feet = Place(new GameObject("feet", player), 0f, 0f, 0f);
        // The box spans y -0.1 to 0.1, straddling the ground surface.
        Box(feet, 0f, 0f, 0f, 0.5f, 0.2f, 0.5f, true);
        feet.AddComponent<CheckGround>();
        var top = Place(new GameObject("top", player), 0f, 2.25f, 0f);
        // The box spans y 2.0 to 2.5, which reaches into the low ceiling (y 2.1 to 2.6) while the
        // player is under it.
        Box(top, 0f, 2.25f, 0f, 0.5f, 0.5f, 0.5f, true);
        top.AddComponent<checkStand>();
        var hud = stats.hps;
        hero.stickT = Text("stickT", hud);
        hero.rootT = Text("rootT", hud);
        hero.flintT = Text("flintT", hud);
        hero.ropeT = Text("ropeT", hud);
        hero.torchT = Text("torchT", hud);
        hero.warmT = Text("warmT", hud);
        hero.hungerT = Text("hungerT", hud);
        hero.deathSound = Sound(player, false);
        hero.deathBreakSound = Sound(player, false);
        hero.deathWetSound = Sound(player, false);

        var camera = Place(new GameObject("Camera"), 0f, 1.6f, 0f);
        camera.AddComponent<CamFollow>();
        stats.camAnim = new GameObject("Main Camera", camera).AddComponent<Animator>();

        interaction.rope = Off("Rope", null);
        // 1 << 8 is 256, a mask holding only layer 8.
        interaction.collectableMask = 1 << CollectableLayer;
        // Created before the two Sound calls and the ParticleSystem below, which add components to
        // this same object.
        interaction.torch = Off("Torch", camera);
        interaction.skyboxTorchOn = new Material { name = "skyboxTorchOn" };
        interaction.skyboxTorchOff = new Material { name = "skyboxTorchOff" };
        interaction.dirLight = new GameObject("Directional Light").AddComponent<Light>();
        interaction.spotLight = new GameObject("Spot Light", camera).AddComponent<Light>();
        // The craft buttons' OnClick, as the scene sets it.
        interaction.craft1 = Button("Craft1", hud);
        interaction.craft1.onClick.AddListener(interaction.Craft1);
        interaction.craft2 = Button("Craft2", hud);
        interaction.craft2.onClick.AddListener(interaction.Craft2);
        interaction.torchSound = Sound(interaction.torch, true);
        interaction.torchOff = Sound(interaction.torch, false);
        interaction.ps = interaction.torch.AddComponent<ParticleSystem>();

        var items = new GameObject("ItemsContainer");
        Spot(new GameObject("Roots", items), 4, global::Items.root, 0, 1f, 0f);
        Spot(new GameObject("Mushrooms", items), 3, global::Items.mushroom, 10, 5f, 45f);
        Spot(new GameObject("Bushes", items), 2, global::Items.cherry, 10, 5f, 90f);
        Spot(new GameObject("Oils", items), 1, global::Items.oil, 10, 5f, 135f);
        Spot(new GameObject("Flints", items), 3, global::Items.flint, 1, 5f, 180f);
        Spot(new GameObject("Sticks"), 1, global::Items.stick, 1, 2f, 225f);
        // Yaw 270° gives the direction (-1, 0, 0), so this trigger is at the ring's 270° point, at
        // the same height as the item triggers.
        Rope(-1f, 1.6f, 0f);
        Rope(21.5f, 32.9f, -3.7f);

        // Centre y -0.5 with height 1 puts the top at y 0. The ground spans x -30 to 30 and z -5
        // to 10, so behind z -5 there is no floor.
        Box(Tagged("Ground", "ground"), 0f, -0.5f, 2.5f, 60f, 1f, 15f, false);
        // Spans y 1.5 to 1.9 and x, z -2.5 to 2.5, overlapping the player's body box at spawn.
        Box(new GameObject("Shelter"), 0f, 1.7f, 0f, 5f, 0.4f, 5f, true).gameObject.AddComponent<healZone>();
        // x 4 to 8; WetDeath below covers x 12 to 14.
        Box(new GameObject("WetFloor"), 6f, 1.5f, 0f, 4f, 0.2f, 4f, true).gameObject.AddComponent<WetWalk>();
        Box(new GameObject("WetDeath"), 13f, 1.6f, 0f, 2f, 0.4f, 4f, true).gameObject.AddComponent<WetDeath>();
        // Spans x -8 to -4 and y 2.1 to 2.6, above the body box (top at y 2) but within the top
        // probe.
        Box(Tagged("LowCeiling", "ground"), -6f, 2.35f, 0f, 4f, 0.5f, 4f, false);
        // x -14 to -11; with height 1.05 its top is at about y 0.05, just above the ground.
        Box(Tagged("DeadWater", "deadWater"), -12.5f, -0.475f, 0f, 3f, 1.05f, 4f, false);
        // Covers z -12 to -5.7 and y 1.3 to 3.0, over the start of the pit.
        Box(new GameObject("DeadMark"), 0f, 2.15f, -8.85f, 6f, 1.7f, 6.3f, true).gameObject.AddComponent<DeadMark>();
        // The top is at y -3 and the box spans z -30 to -5, under the pit.
        Box(Tagged("Spikes", "spike"), 0f, -3.5f, -17.5f, 20f, 1f, 25f, false);
        Box(Tagged("Ledge", "ground"), 22.5f, 30.8f, -3.7f, 10f, 1f, 10f, false);
        Box(new GameObject("Finish"), 25.5f, 33.4f, -3.7f, 2f, 1.2f, 6f, true).gameObject.AddComponent<Finish>();
    }

    /// <summary>A container's items, all at one spot 1 m from the spawn in the direction of the yaw.</summary>
    static void Spot(GameObject container, int count, Items item, int value, float regrowth, float yaw)
    {
        // The unit direction for the yaw, measured from +z toward +x. For yaw 90, sin is 1 and cos
        // is about 0, giving (1, 0, 0); for yaw 180 it gives about (0, 0, -1).
        float x = System.MathF.Sin(yaw * System.MathF.PI / 180f), z = System.MathF.Cos(yaw * System.MathF.PI / 180f);
        for (int i = 0; i < count; i++)
        {
            var go = Place(new GameObject(item.ToString(), container), x, 0f, z);
            var collectable = go.AddComponent<Collectable>();
            collectable.item = item;
            // Non-public, so it goes through Set. Set fails with a NullReferenceException if
            // Collectable has no field by that name.
            Set(collectable, "_value", value);
            collectable._regrowthTime = regrowth;
            collectable.trigger = new GameObject("trigger", go);
            // This layer is what places the trigger inside Interaction's mask of 256.
            collectable.trigger.layer = CollectableLayer;
            // World height 1.6 ± 0.3 (1.3 to 1.9) brackets the Camera object's height of 1.6.
            Box(collectable.trigger, x, 1.6f, z, 0.4f, 0.6f, 0.4f, true);
            new GameObject("sound", go).AddComponent<AudioSource>();
            // Flint items get a child named "Flint"; every other item gets "model".
            collectable.collectable = new GameObject(item == global::Items.flint ? "Flint" : "model", go);
            // Only cherry items get a bush object and a second sound source.
            if (item == global::Items.cherry)
            {
                collectable.main = new GameObject("bush", go);
                new GameObject("soundHarvest", go).AddComponent<AudioSource>();
            }
        }
    }

    static void Rope(float x, float y, float z)
    {
        var trigger = Tagged("RopeTrigger", "ropeTrigger");
        trigger.layer = CollectableLayer;
        Box(trigger, x, y, z, 0.4f, 0.6f, 0.4f, true);
    }

    /// <summary>
    /// Needs the tag to exist, as Unity throws on an undefined tag.
    /// </summary>
    static GameObject Tagged(string name, string tag) => new GameObject(name) { tag = tag };

    static GameObject Place(GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A box centred at (x, y, z) in the world.</summary>
    static Collider Box(GameObject go, float x, float y, float z, float sx, float sy, float sz, bool trigger)
    {
        var box = go.AddComponent<Collider>();
        // Converts the world centre to a local offset. With the player at (0, 1, 0) and a centre
        // of (0, 1, 0), the offset is zero.
        box.center = new Vector3(x, y, z) - go.transform.position;
        box.size = new Vector3(sx, sy, sz);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>An object switched off, as a panel is until it is shown.</summary>
    static GameObject Off(string name, GameObject parent)
    {
        var panel = new GameObject(name, parent);
        // Deactivated right after creation, so the object starts hidden until something activates
        // it.
        panel.SetActive(false);
        return panel;
    }

    static Button Button(string name, GameObject parent) => new GameObject(name, parent).AddComponent<Button>();
    static TMP_Text Text(string name, GameObject parent) => new GameObject(name, parent).AddComponent<TextMeshProUGUI>();

    static AudioSource Sound(GameObject go, bool playing, float volume = 1f)
    {
        var sound = go.AddComponent<AudioSource>();
        sound.volume = volume;
        // volume is set before Play, so a source that starts here already uses its volume.
        if (playing) sound.Play();
        return sound;
    }

    /// <summary>Sets a field, private [SerializeField] ones too, as the scene file does.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
