/*
 * Checks splits in the level. A neutron steered into the planned chain splits both atoms and wins,
 * the win music replaces the music, and Continue fades to the menu. A split throws two neutrons
 * and a krypton along the atom's lines, flashes the atom, slows time briefly and turns the needle.
 * A neutron at or below the threshold splits nothing, and two neutrons reaching the last atom in
 * one step still win.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SplitTests
{
    [Fact]
    public void ASteeredNeutronSplitsTheChainAndWinsThenContinueFadesToTheMenu()
    {
        // Steer holds the neutron at (-6, 0) and pulls it right, and releasing lets it reach the
        // atom at (-3, 0), which faces +x toward the atom at (0, 0).
        From("Level", TwoAtoms, Run, Steer, "wait 60", "release 0\nwait 60");
        Assert.Empty(FindAll<UranAtomControl>());
        Assert.Equal(GameState.Win, GameManager.s.gameState);
        Assert.True(Named("Win").activeSelf);
        Then("wait 100");
        Assert.Equal(1, Named("Win Music").GetComponent<AudioSource>().volume);
        Assert.Equal(0, Named("Music").GetComponent<AudioSource>().volume);
        Then(Click(640, 300), "wait 60");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void ASplitThrowsTwoNeutronsAndAKryptonAlongTheLinesFlashesSlowsTimeAndTurnsTheNeedle()
    {
        From("Level", TwoAtomsFacingUp, Run, "wait 1");
        var atom = FindAll<UranAtomControl>().First(a => a.transform.position.x == -3);
        Shoot(-4.5f, 0, 8, 0);
        Then("wait 7");
        Assert.True(Time.timeScale < 1);
        Assert.Equal(2, FindAll<DestroyAfterTime>().Length);
        // Only bodies faster than 1 unit per second count as thrown, which leaves the two neutrons
        // and the krypton.
        var thrown = FindAll<AtomController>().Where(a => a.GetComponent<Rigidbody2D>()?.velocity.magnitude > 1).ToArray();
        Assert.Equal(new[] { "Neutron", "Neutron", "Krypton" }, thrown.Select(a => a.gameObject.name));
        // The atom faces up, so the first product flies along +y and the other two at 30° to
        // either side: (∓0.5, √3/2).
        Assert.Equal(new Vector3(0, 1), (Vector3)thrown[0].GetComponent<Rigidbody2D>().velocity.normalized);
        Assert.Equal(new Vector3(-0.5f, System.MathF.Sqrt(3) / 2), (Vector3)thrown[1].GetComponent<Rigidbody2D>().velocity.normalized);
        Assert.Equal(new Vector3(0.5f, System.MathF.Sqrt(3) / 2), (Vector3)thrown[2].GetComponent<Rigidbody2D>().velocity.normalized);
        bool flashed = false;
        // For up to 20 frames, and only while the atom still exists, the loop looks for a frame
        // whose blue channel exceeds 0.9.
        for (int i = 0; i < 20 && atom; i++, Then("wait 1"))
            flashed |= atom.GetComponent<SpriteRenderer>().color.b > 0.9f;
        Assert.True(flashed);
        Then("wait 40");
        Assert.Equal(1, Time.timeScale);
        Assert.False(atom);
        Assert.Empty(FindAll<DestroyAfterTime>());
        Assert.Equal(new Vector3(0, 1), Named("Needle").transform.up.normalized);
        Assert.Equal(GameState.Game, GameManager.s.gameState);
    }

    [Fact]
    public void ANeutronNoFasterThanTheThresholdSplitsNothing()
    {
        From("Level", TwoAtomsFacingUp, Run, "wait 1");
        // At 1.5 units per second the neutron is at or below the split threshold, so both atoms
        // remain after 60 frames.
        Shoot(-3.6f, 0, 1.5f, 0);
        Then("wait 60");
        Assert.Equal(2, FindAll<UranAtomControl>().Length);
    }

    [Fact]
    public void TwoNeutronsReachingTheLastAtomInOneStepStillWin()
    {
        From("Level", TwoAtomsFacingUp, Run, "wait 1");
        // The first shot, from below, splits the atom at (0, 0); the next two reach the atom at
        // (-3, 0) from opposite sides in the same step.
        Shoot(0, -1, 0, 8);
        Then("wait 30");
        Assert.Single(FindAll<UranAtomControl>());
        Shoot(-3, -1, 0, 8);
        Shoot(-3, 1, 0, -8);
        Then("wait 30");
        Assert.Equal(GameState.Win, GameManager.s.gameState);
    }
}
