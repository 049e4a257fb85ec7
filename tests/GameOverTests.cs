/*
 * Checks losing and restarting: a neutron shot from (4.5, -3) ends the game and shows Game Over,
 * and Restart brings back the saved plan (blueprint places and turn, empty slot, run button and
 * slider values), which can then be edited like a fresh plan.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameOverTests
{
    [Fact]
    public void SplittingTheUnstableAtomEndsTheGameAndRestartBringsThePlanBack()
    {
        // The click at x 240 sets the time slider to 0.2, and the moderator follows to 0.8, so
        // Restart has those values to restore.
        From("Level", Click(240, 80), TwoAtoms, Run, "wait 1");
        Shoot(4.5f, -3, 8, 0);
        Then("wait 10");
        Assert.Equal(GameState.GameOver, GameManager.s.gameState);
        Assert.True(Named("Game Over").activeSelf);
        Assert.Equal(2, FindAll<UnusableNeutronController>().Length);
        Then(Click(640, 300), "wait 60");
        Assert.Equal(GameState.Planning, GameManager.s.gameState);
        var blueprints = FindAll<AtomBlueprint>();
        Assert.Equal(new[] { new Vector3(-3, 0, 0), new Vector3(0, 0, 0) }, blueprints.Select(b => b.transform.position));
        Assert.Equal(new Vector3(1, 0, 0), blueprints[0].transform.up);
        Assert.Equal("0", Text("Count"));
        // The run button at x 1180 and a count of 0 show that the restored plan left the slot
        // empty.
        Assert.Equal(1180, Named("Run").transform.position.x);
        Assert.Equal(0.2f, SliderValue("Time Slider"), 3);
        Assert.Equal(0.8f, SliderValue("Moderator Slider"), 3);
        // Dropping the blueprint at (-3, 0) onto the one at (0, 0) is refused, so it is removed
        // and its atom goes back to the slot, making the count 1.
        Then(Drag(424, 360, 640, 360), "wait 1");
        Assert.Equal(new Vector3(0, 0, 0), Assert.Single(FindAll<AtomBlueprint>()).transform.position);
        Assert.Equal("1", Text("Count"));
    }
}
