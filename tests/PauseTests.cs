/*
 * Checks pausing: Escape sets the PauseMenu state, sets time scale to 0 and shows the panel, and a
 * second Escape resumes. From the panel, Quit ends the host, Resume returns, Reset reloads the
 * level with a new manager, and Menu loads a menu that runs at normal time.
 */
using UnityEngine;
using Xunit;
using static Play;

public class PauseTests
{
    /// <summary>
    /// Escape is held for one frame, with one more frame after the release, so the state change has
    /// been handled before anything is checked.
    /// </summary>
    const string Escape = "hold Escape\nwait 1\nfree Escape\nwait 1";

    [Fact]
    public void EscapeStopsTimeAndShowsThePanelThenEscapeReturnsAndQuitEnds()
    {
        From("Level", TwoAtomsFacingUp, Run);
        var neutron = Shoot(-6, 3, 4, 0);
        Then(Escape);
        Assert.Equal(GameState.PauseMenu, GameManager.s.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Named("Pause Menu").activeSelf);
        var at = neutron.transform.position;
        Then("wait 10");
        // At time scale 0, a neutron moving at 4 units per second has not moved after 10 frames.
        Assert.Equal(at, neutron.transform.position);
        Then(Escape);
        Assert.Equal(GameState.Game, GameManager.s.gameState);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Named("Pause Menu").activeSelf);
        Then(Escape, Click(640, 240));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ResumeReturnsResetReloadsTheLevelAndMenuLoadsTheMenu()
    {
        From("Level", "wait 60", Drag(80, 60, 424, 360), Escape, Click(640, 480));
        Assert.Equal(GameState.Planning, GameManager.s.gameState);
        var before = GameManager.s;
        Then(Escape, Click(640, 400), "wait 1");
        Assert.Equal("Level", Scene);
        // A different GameManager.s shows that the reload built a new manager rather than
        // resetting the old one, and the blueprint placed earlier is gone.
        Assert.NotSame(before, GameManager.s);
        Assert.Equal(GameState.Planning, GameManager.s.gameState);
        Assert.Empty(FindAll<AtomBlueprint>());
        Then(Escape, Click(640, 320));
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TheMenuReachedFromPauseRunsAtNormalTimeAndPlayLoadsTheLevel()
    {
        // Time scale 0 from the pause must not carry into the menu: its buttons need their 100
        // frames to slide in, and Play's fade must end within the following 120.
        From("Level", "wait 50", Escape, Click(640, 320), "wait 100", Click(640, 420), "wait 120");
        Assert.Equal("Level", Scene);
    }
}
