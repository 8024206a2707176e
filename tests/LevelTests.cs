/*
 * Plays the level through the shared Game helpers. Each test starts from a first launch with
 * Level() or Menu(), sends typed lines such as "hold W 0.5", "mouse 180 0" or "click Craft1" to
 * the host through Do, then reads component fields and the returned screen text. Screen text is
 * matched by substring, so the assertions rely on the host's "state | hud:" and "panels: ... |
 * cursor ..." layout. Since Menu() deletes the settings file first, the sens and volume start at
 * the first-launch 0.5. The order of lines within a test decides where the player stands and which
 * way it faces.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests
{
    /// <summary>
    /// Found by name on every access instead of cached, so each read sees whichever "Stats" object
    /// the current scene holds.
    /// </summary>
    static StatsMain Stats => Find<StatsMain>("Stats");

    [Fact]
    public void LevelStartTakesTheSettingsKeepsSomeItemsAndPlaysTheCutscene()
    {
        Menu();
        // The volume slider moves before the level loads, so the level must pick up the stored
        // 0.3, while sens keeps the first-launch 0.5.
        Do("click settings", "slider volumeS 0.3", "hold Return");
        Assert.Equal((0.3f, 0.3f, 0.5f), (AudioListener.volume, ((Slider)Field(Stats, "volumeS")).value, Stats.sens));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        var items = GameObject.Find("ItemsContainer").transform;
        // Counts the children under each named container, in this fixed order, to check how many
        // items of each kind the level starts with.
        Assert.Equal(new[] { 3, 2, 1, 1, 3 }, new[] { "Roots", "Mushrooms", "Bushes", "Oils", "Flints" }.Select(n => items.Find(n).childCount));
        Assert.Equal(GameStates.cutscene, Stats.gameState);
        Assert.Null(GameObject.Find("hps"));
        // After 15 seconds the state has gone from cutscene to playing and the hps object exists;
        // the tunnel light appears only after a further 1.6 seconds.
        Do("wait 15");
        Assert.Equal(GameStates.playing, Stats.gameState);
        Assert.NotNull(GameObject.Find("hps"));
        Assert.Null(GameObject.Find("tunnelLight"));
        Do("wait 1.6");
        Assert.NotNull(GameObject.Find("tunnelLight"));
    }

    [Fact]
    public void EscapePausesHoldingTheBodyAndSilencingItThenResumes()
    {
        Level();
        // Walking for 0.2 s first gives the body motion, so an unchanged position over the next
        // second shows that the pause holds it, not that it was standing still.
        Do("hold W 0.2");
        Assert.Contains("paused | hud:", Do("hold Escape"));
        Assert.Contains("panels: pauseP | cursor None", Host.Screen());
        var held = Position("Player");
        Do("wait 1");
        Assert.Equal(held, Position("Player"));
        Assert.Equal((0f, 0f, 0f), (Stats.camAnim.speed, Stats.stepsSound.volume, Find<Interaction>("Player").torchSound.volume));
        // A second Escape resumes directly; the third pauses again so that the resumeB path is
        // checked too.
        Assert.Contains("playing", Do("hold Escape"));
        Do("hold Escape");
        Assert.Contains("playing | hud:", Do("click resumeB"));
        Assert.Equal((1f, CursorLockMode.Locked), (Stats.camAnim.speed, Cursor.lockState));
    }

    [Fact]
    public void PauseSettingsSaveAtOnceAndTheViewTurnsWithTheNewSens()
    {
        Level();
        Do("hold Escape");
        Assert.Contains("panels: settingsP pauseP", Do("click settingsB"));
        Do("slider sensS 1");
        // The sens slider writes to PlayerPrefs at once, before the panel is closed.
        Assert.Equal(1f, PlayerPrefs.GetFloat("sens"));
        Assert.Contains("panels: pauseP |", Do("click settingsB"));
        Do("click resumeB", "mouse 30 0");
        // With sens at 1, a 30-unit mouse move gives 30 degrees of yaw, compared to two decimal
        // places.
        Assert.Equal(30f, GameObject.Find("Camera").transform.eulerAngles.y, 2);
    }

    [Fact]
    public void TabOpensTheMissionPanelWhichStopsTheView()
    {
        Level();
        // The mission panel frees the cursor, and a 100, 50 mouse move then leaves the camera at
        // zero rotation; a second Tab closes it and locks the cursor again.
        Assert.Contains("panels: questP | cursor None", Do("hold Tab"));
        Do("mouse 100 50");
        Assert.Equal(new Vector3(0f, 0f, 0f), GameObject.Find("Camera").transform.eulerAngles);
        Assert.Contains("panels:  | cursor Locked", Do("hold Tab"));
    }

    [Fact]
    public void KeysMoveRelativeToTheViewAndShiftSprints()
    {
        Level();
        // After turning 180 mouse units the player faces +x, so W raises x with z near zero; D
        // then moves toward -z, and a sprinting S must carry it back past the start.
        Do("mouse 180 0", "hold W 0.5", "wait 1");
        var forward = Position("Player");
        Assert.True(forward.x > 2f && System.Math.Abs(forward.z) < 0.01f);
        Do("hold D 0.5", "wait 1");
        Assert.True(Position("Player").z < -1.5f);
        Do("hold S+LeftShift 0.5", "wait 1");
        Assert.True(Position("Player").x < -0.1f, "a sprint back goes farther than the walk forward");
    }

    [Fact]
    public void JumpLeavesTheGroundAndCheckGroundFindsItAgain()
    {
        var player = Level();
        var states = Find<VarStates>("Player");
        Assert.True(states.isGrounded);
        // 0.1 s after Space the body is off the ground and above 1.3; a second later the ground
        // check finds it again at height 1.
        Do("hold Space", "wait 0.1");
        Assert.False(states.isGrounded);
        Assert.True(Position("Player").y > 1.3f);
        Do("wait 1");
        Assert.True(states.isGrounded);
        Assert.Equal(1f, Position("Player").y, 3);
    }

    [Fact]
    public void CrouchGoesAtHalfSpeedAndTheLowCeilingKeepsItDown()
    {
        Level();
        var move = Find<VarInputMove>("Player");
        // Both runs hold A for one second, first crouched and then standing after a second C
        // press, so crouched distance over standing distance along -x must be near one half.
        Do("hold C+A 1", "wait 1");
        float crouched = -Position("Player").x;
        Do("hold C", "hold A 1", "wait 1");
        Assert.InRange(crouched / (-Position("Player").x - crouched), 0.45f, 0.55f);
        // Crouching while moving left again ends under the low ceiling, where standing is refused
        // and the body is scaled to 0.4; three seconds to the right leave it, and crouch ends
        // without a key.
        Do("hold C+A 1");
        Assert.True(move.isCrouching && !move.ableToStand);
        Assert.Equal(0.4f, GameObject.Find("Player").transform.Find("body").localScale.y);
        Do("hold D 3");
        Assert.False(move.isCrouching);
    }

    [Fact]
    public void MouseTurnsTheCameraWithinItsPitchAndTheBodyFollowsItsYaw()
    {
        Level();
        var camera = GameObject.Find("Camera").transform;
        // Pitch is clamped: -1000 in y stops at 85 degrees and +2000 at 280, which is -80 in the 0
        // to 360 range that eulerAngles reports.
        Do("mouse 0 -1000");
        Assert.Equal(85f, camera.eulerAngles.x, 2);
        Do("mouse 0 2000");
        Assert.Equal(280f, camera.eulerAngles.x, 2);
        Do("mouse 180 0", "wait 0.02");
        // At the default sens of 0.5, 180 mouse units give 90 degrees of body yaw, in line with 30
        // units giving 30 degrees at sens 1.
        Assert.Equal(90f, GameObject.Find("Player").transform.eulerAngles.y, 2);
        Do("hold W 0.5", "wait 0.5");
        // After walking, the camera must still sit on the head transform, within 0.01.
        Assert.True(Vector3.Distance(camera.position, GameObject.Find("Player").transform.Find("body").Find("head").position) < 0.01f);
    }

    [Fact]
    public void WarmthHoldsInTheShelterFallsOutsideRisesByTheTorchAndEndsTheRunAtZero()
    {
        var player = Level();
        float hunger = player.hunger;
        // In the shelter warmth stays at 100 while hunger falls 1 per second.
        Do("wait 2");
        Assert.Equal(100f, player.warm);
        Assert.Equal(hunger - 2f, player.hunger, 2);
        // The turn and F pick up a stick on the way out; outside, warmth falls 10 over 2 s, 5 per
        // second.
        Do("mouse 450 0", "hold F", "hold W 1");
        float warm = player.warm;
        Do("wait 2");
        Assert.Equal(warm - 10f, player.warm, 1);
        Assert.Contains("warmT " + (int)player.warm + ",", Host.Screen());
        // With the torch lit, the next 2 s leave warmth 8 below the outside reading instead of 20,
        // a net gain of 1 per second.
        Do("click Craft1", "wait 2");
        Assert.Equal(warm - 8f, player.warm, 1);
        // Another 30 s outlasts the torch, so warmth reaches zero and the run ends with the death
        // panel and sound.
        Assert.Contains("ended | hud:", Do("wait 30"));
        Assert.Contains("panels: endP", Host.Screen());
        Assert.True(player.deathSound.isPlaying);
    }

    [Fact]
    public void HungerRunsOutAndEndsTheRun()
    {
        var player = Level();
        // Hunger falls 1 per second, so from the level's starting value it is still above zero
        // after 99 s, and 1.1 s later it is held at 0 with the run ended.
        Do("wait 99");
        Assert.Equal(GameStates.playing, Stats.gameState);
        Do("wait 1.1");
        Assert.Equal((GameStates.ended, 0f), (Stats.gameState, player.hunger));
    }

    [Fact]
    public void FOrEOnAnItemInReachCollectsIt()
    {
        var player = Level();
        Do("hold F");
        // One press may yield 1 to 3 roots, so the count is checked as a range.
        Assert.InRange(player.root, 1, 3);
        Do("wait 12");
        float hunger = player.hunger;
        // Each pickup faces another spot with a mouse turn; E on the mushroom adds 10 hunger, F on
        // the flint and E on the bush each add one item.
        Do("mouse 90 0", "hold E");
        Assert.Equal(hunger + 10f, player.hunger, 1);
        Do("mouse 270 0", "hold F");
        Assert.Equal(1, player.flint);
        Do("mouse 90 0", "hold E");
        Assert.Equal(1, player.stick);
    }

    [Fact]
    public void TorchCraftTakesAStickLightsTheSceneAndGoesDarkWhenBurntOut()
    {
        var player = Level();
        var interaction = Find<Interaction>("Player");
        // Crafting uses the collected stick and lights the torch with 20 fuel, the torch skybox,
        // fog at 30 and a spotlight of 5.
        Do("mouse 450 0", "hold F", "click Craft1");
        Assert.Equal((0, true), (player.stick, player.torchOn));
        Assert.InRange(player.torch, 19.9f, 20f);
        Assert.Equal(("skyboxTorchOn", 30f, 5f), (RenderSettings.skybox.name, RenderSettings.fogEndDistance, interaction.spotLight.intensity));
        Assert.True(interaction.torch.activeSelf);
        // After 10.1 s the 20 fuel is gone, about 2 per second; the dark skybox, fog at 20 and
        // both lights off return.
        Do("wait 10.1");
        Assert.Equal((0f, false), (player.torch, player.torchOn));
        Assert.Equal(("skyboxTorchOff", 20f, 0f, 0f), (RenderSettings.skybox.name, RenderSettings.fogEndDistance, interaction.spotLight.intensity, interaction.dirLight.intensity));
    }

    [Fact]
    public void RopeCraftNeedsTenRootsAndTwoFlints()
    {
        var player = Level();
        // Crafting with nothing gathered fails; CraftRope then collects 10 roots and 2 flints
        // before crafting.
        Do("click Craft2");
        Assert.False(player.isRope);
        CraftRope(player);
        Assert.Contains("ropeT Rope x1", Host.Screen());
    }

    [Fact]
    public void RopeIsSetThenCarriesThePlayerUpButNotFromTheTop()
    {
        var player = Level();
        CraftRope(player);
        // The first F sets the rope and the second climbs it, putting the player at the fixed top
        // point.
        Do("mouse 180 0", "hold F");
        Assert.True(player.isRopeSet && GameObject.Find("Rope") != null);
        Do("hold F");
        Assert.Equal(new Vector3(22.5f, 32.3f, -3.7f), Position("Player"));
        Assert.True(Stats.ropeUseSound.isPlaying);
        // The sound is stopped here so that the later isPlaying shows a new play: F at the top
        // plays it but leaves the player in place.
        Stats.ropeUseSound.Stop();
        Do("hold W 0.04", "wait 1");
        var top = Position("Player");
        Do("hold F");
        Assert.Equal(top, Position("Player"));
        Assert.True(Stats.ropeUseSound.isPlaying);
    }

    [Fact]
    public void FallingThroughTheDeadMarkOntoSpikesIsFatal()
    {
        var player = Level();
        // Walking backward 1.5 s drops the player past the DeadMark, so landing on the spikes ends
        // the run with the break sound.
        Assert.Contains("ended", Do("hold S 1.5", "wait 2"));
        Assert.True(player.dieOnLand && player.deathBreakSound.isPlaying);
    }

    [Fact]
    public void DeadWaterKills()
    {
        var player = Level();
        // Three seconds to the left reach the deadly water.
        Assert.Contains("ended", Do("hold A 3"));
        Assert.True(player.deathWetSound.isPlaying);
    }

    [Fact]
    public void WetDeathKills()
    {
        var player = Level();
        // Three seconds to the right reach the wet death area.
        Assert.Contains("ended", Do("hold D 3"));
        Assert.True(player.deathWetSound.isPlaying);
    }

    [Fact]
    public void WetFloorSwitchesToWetSteps()
    {
        Level();
        Holding(KeyCode.D, 1.5f);
        // On the wet floor the dry steps go silent while the wet steps take the 0.8 walking
        // volume.
        Assert.Equal((0f, 0.8f), (Stats.stepsSound.volume, Stats.stepsWetSound.volume));
    }

    [Fact]
    public void AfterDeathRetryReloadsTheLevelAndExitOrEscapeGoToTheMenu()
    {
        Level();
        Do("hold D 3");
        // Retry reloads scene 1 at the cutscene; exit2B, Escape after death and exit1B from the
        // pause menu each load scene 0.
        Assert.StartsWith("scene 1 | cutscene", Do("click regoB"));
        Do("wait 15", "hold D 3");
        Assert.StartsWith("scene 0", Do("click exit2B"));
        Level();
        Do("hold D 3");
        Assert.StartsWith("scene 0", Do("hold Escape"));
        Level();
        Do("hold Escape");
        Assert.StartsWith("scene 0", Do("click exit1B"));
    }

    [Fact]
    public void FinishWinsPausesTheOtherSoundsAndSwitchesThePlayerOff()
    {
        var player = Level();
        CraftRope(player);
        // Rope set and climbed, a short step back reaches the finish: every sound in
        // soundsForPause stops, and the player object is removed 2 s later.
        Do("mouse 180 0", "hold F", "hold F");
        Assert.Contains("finished", Do("hold S 0.6"));
        Assert.True(Stats.finishSound.isPlaying && Stats.finishAnim.isPlaying);
        Assert.DoesNotContain(Stats.soundsForPause, s => s.isPlaying);
        Assert.NotNull(GameObject.Find("Player"));
        Do("wait 2");
        Assert.Null(GameObject.Find("Player"));
        Assert.StartsWith("scene 0", Do("hold Escape"));
    }

    [Fact]
    public void StepsAndTheRunAnimationPlayWhileWalkingOnTheGround()
    {
        Level();
        Holding(KeyCode.W, 0.5f);
        // While W is held the steps play at 0.8 with the run flag set; a second after release the
        // steps are silent and idle is set.
        Assert.Equal((0.8f, true), (Stats.stepsSound.volume, Stats.camAnim.GetBool("run")));
        Input.Hold(KeyCode.W, false);
        Do("wait 1");
        Assert.Equal((0f, true), (Stats.stepsSound.volume, Stats.camAnim.GetBool("idle")));
    }
}
