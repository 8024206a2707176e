/*
 * Checks the main menu's settings and start keys. Sounds reads StatsMenu's private "sounds" array
 * by reflection. Their volumes follow the volume setting times 1, 0.8 and 0.5: 0.5 gives 0.5, 0.4
 * and 0.25, and 0.4 gives 0.4, 0.32 and 0.2.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class MenuTests
{
    static AudioSource[] Sounds() => (AudioSource[])Field(Find<StatsMenu>("Menu"), "sounds");
    static float[] SoundVolumes() => Sounds().Select(s => s.volume).ToArray();

    [Fact]
    public void FirstLaunchStoresHalfSettingsAndSetsTheSoundsFromThem()
    {
        Menu();
        Assert.True(PlayerPrefs.HasKey("first"));
        Assert.Equal((0.5f, 0.5f), (PlayerPrefs.GetFloat("sens"), PlayerPrefs.GetFloat("volume")));
        Assert.Contains("sensS 0.5 | volumeS 0.5", Do("click settings"));
        Assert.Equal(new[] { 0.5f, 0.4f, 0.25f }, SoundVolumes());
    }

    [Fact]
    public void GoButtonPlaysTheClickAndLoadsTheLevel()
    {
        Menu();
        // Index 2 is taken as the click sound and must be playing once the level loads.
        var click = Sounds()[2];
        Assert.StartsWith("scene 1 | cutscene", Do("click go"));
        Assert.True(click.isPlaying);
    }

    [Theory]
    [InlineData("R")]
    [InlineData("Space")]
    [InlineData("Return")]
    public void EachStartKeyLoadsTheLevel(string key)
    {
        Menu();
        Assert.StartsWith("scene 1", Do("hold " + key));
    }

    [Fact]
    public void SettingsButtonTogglesThePanelAndEscapeClosesItOrQuits()
    {
        Menu();
        Assert.Contains("panels: settingsP", Do("click settings"));
        Assert.Contains("panels:  |", Do("click settings"));
        Do("click settings");
        Assert.Contains("panels:  |", Do("hold Escape"));
        // Escape with the panel open only closes it and leaves Engine.quit unset; a second Escape
        // quits.
        Assert.False(Engine.quit);
        Assert.Equal("quit", Do("hold Escape"));
    }

    [Fact]
    public void SlidersAreSavedAndSetTheSoundsAgain()
    {
        Menu();
        Do("click settings", "slider sensS 0.7", "slider volumeS 0.4");
        // Rounded to four places because 0.4 times 0.8 in float is not exactly 0.32.
        Assert.Equal(new[] { 0.4f, 0.32f, 0.2f }, SoundVolumes().Select(v => System.MathF.Round(v, 4)));
        // Menu(firstLaunch: false) keeps the settings file, so the stored values must survive a
        // restart.
        Menu(firstLaunch: false);
        Assert.Contains("sensS 0.7 | volumeS 0.4", Do("click settings"));
    }

    [Fact]
    public void ResetProgressPutsBothSettingsBackToHalf()
    {
        Menu();
        Do("click settings", "slider sensS 0.9", "slider volumeS 0.2");
        Assert.Contains("sensS 0.5 | volumeS 0.5", Do("click resetProgress"));
        Menu(firstLaunch: false);
        Assert.Equal((0.5f, 0.5f), (PlayerPrefs.GetFloat("sens"), PlayerPrefs.GetFloat("volume")));
        // Reset saves both values as 0.5, and a slider change made after a reset is still stored.
        Do("click settings", "click resetProgress", "slider sensS 0.8");
        Menu(firstLaunch: false);
        Assert.Contains("sensS 0.8 | volumeS 0.5", Do("click settings"));
    }
}
