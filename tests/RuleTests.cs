/*
 * Checks finer gameplay rules: reach, torch fuel, item regrowth, jump timing and spike lethality.
 * WalkOffTheEdgeAndJump moves beside the pit, holds S in 0.02-second steps until the ground check
 * turns false, then waits a given delay before Space. The same path therefore tests both coyote
 * time and the spikes.
 */
using UnityEngine;
using Xunit;
using static Game;

public class RuleTests
{
    [Fact]
    public void AnItemBeyondOneMetreIsOutOfReach()
    {
        var player = Level();
        Do("hold S 0.15", "wait 1");
        // The camera ends 1.2 to 1.7 from z 0.8, past the one-metre reach, so F collects nothing.
        Assert.InRange(0.8f - GameObject.Find("Camera").transform.position.z, 1.2f, 1.7f);
        Do("hold F");
        Assert.Equal(0, player.root);
    }

    [Fact]
    public void OilAddsFuelOnlyToATorchThatHasSome()
    {
        var player = Level();
        Do("mouse 270 0", "hold F");
        // Oil on an unlit torch leaves fuel at 0 and the oil still lying, marked as not
        // collectable.
        Assert.Equal(0f, player.torch);
        Assert.False(GameObject.Find("ItemsContainer").transform.Find("Oils").GetChild(0).GetComponent<Collectable>().isCollectable);
        Do("mouse 180 0", "hold F", "click Craft1", "mouse -180 0", "wait 5");
        float torch = player.torch;
        Do("hold F");
        // After lighting, turning back and burning 5 s, oil adds 10 to what is left, less what
        // burns during the press.
        Assert.InRange(player.torch, torch + 9.8f, torch + 10f);
    }

    [Fact]
    public void CherryBushUsedTwiceGivesAStickAndIsGoneForGood()
    {
        var player = Level();
        // The first F on the bush gives no stick and the second gives one; after 6 s a third press
        // adds no stick, lowers hunger and removes the bush child.
        Do("mouse 180 0", "hold F");
        Assert.Equal(0, player.stick);
        Do("hold F");
        Assert.Equal(1, player.stick);
        Do("wait 6");
        float hunger = player.hunger;
        Do("hold F");
        Assert.Equal(1, player.stick);
        Assert.True(player.hunger < hunger);
        Assert.Null(GameObject.Find("ItemsContainer").transform.Find("Bushes").GetChild(0).Find("bush"));
    }

    [Fact]
    public void PickedItemsRegrowAfterTheirTimeButFlintNever()
    {
        var player = Level();
        // Three picks empty the spot, so a fourth gives nothing; a second later roots can be
        // picked again, while flint stays at 3 even after 6 s.
        Do("hold F", "hold F", "hold F");
        int roots = player.root;
        Do("hold F");
        Assert.Equal(roots, player.root);
        Do("wait 1", "hold F");
        Assert.True(player.root > roots);
        Do("mouse 360 0", "hold F", "hold F", "hold F", "wait 6", "hold F");
        Assert.Equal(3, player.flint);
    }

    [Fact]
    public void JumpIsNotRepeatedBeforeItsWaitIsOver()
    {
        Level();
        // One Space gives an upward speed near 3.6, so the jump was not applied twice.
        Do("hold Space");
        Assert.InRange(Find<Rigidbody>("Player").velocity.y, 3.5f, 3.7f);
    }

    /// <summary>Walks off the pit's edge beside the DeadMark and presses Space so long after leaving the ground.</summary>
    static Rigidbody WalkOffTheEdgeAndJump(float after)
    {
        Level();
        var states = Find<VarStates>("Player");
        // Moving right and settling puts the player beside the pit edge before S steps off it.
        Do("hold D 1.1", "wait 1");
        Input.Hold(KeyCode.S, true);
        while (states.isGrounded) Do("wait 0.02");
        Input.Hold(KeyCode.S, false);
        Do("wait " + after, "hold Space");
        return Find<Rigidbody>("Player");
    }

    [Fact]
    public void CoyoteTimeLetsAJumpStartJustAfterLeavingTheGroundOnly()
    {
        // Space 0.02 s after leaving the ground still jumps; 0.2 s after, it does nothing and the
        // body keeps falling.
        Assert.True(WalkOffTheEdgeAndJump(0.02f).velocity.y > 3f);
        Assert.True(WalkOffTheEdgeAndJump(0.2f).velocity.y < 0f);
    }

    [Fact]
    public void SpikesKillOnlyAfterTheDeadMark()
    {
        // Falling in beside the DeadMark without crossing it lands the player alive at height -2.
        WalkOffTheEdgeAndJump(0.2f);
        Do("wait 2");
        Assert.Equal(GameStates.playing, Find<StatsMain>("Stats").gameState);
        Assert.Equal(-2f, Position("Player").y, 2);
    }
}
