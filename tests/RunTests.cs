/*
 * Checks Run after the sliders are set to 0.2 and 0.8 and two atoms are planned. The state turns
 * to Game, a GameSave holds the slider values and the blueprints' positions and rotations, and the
 * sliders lock. On the next frame atoms replace the blueprints at the saved places, and the bars
 * are charged from the sliders.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RunTests
{
    [Fact]
    public void RunSavesThePlanLocksTheSlidersTurnsBlueprintsToAtomsAndChargesTheBars()
    {
        From("Level", Click(330 - 90, 80), TwoAtoms, Run);
        Assert.Equal(GameState.Game, GameManager.s.gameState);
        var save = Find<GameSave>();
        Assert.Equal(0.2f, save.time, 3);
        Assert.Equal(0.8f, save.moderator, 3);
        Assert.Equal(new[] { new Vector3(-3, 0, 0), new Vector3(0, 0, 0) }, save.uranAtomPositions);
        Assert.Equal(new Vector3(1, 0, 0), save.uranAtomRotations[0] * Vector3.up);
        Assert.False(Named("Time Slider").GetComponent<Slider>().interactable);
        Assert.False(Named("Moderator Slider").GetComponent<Slider>().interactable);
        Then("wait 1");
        Assert.Empty(FindAll<AtomBlueprint>());
        var atoms = FindAll<UranAtomControl>();
        Assert.Equal(save.uranAtomPositions, atoms.Select(a => a.transform.position));
        Assert.Equal(new Vector3(1, 0, 0), atoms[0].transform.up);
        var bars = GameManager.s;
        // The time bar starts at 4 × (1 − 0.2) = 3.2 and the moderator bar at 2 × (1 − 0.8) = 0.4,
        // with up to 0.03 more allowed.
        Assert.Equal(4 * (1 - 0.2f), bars.timeChargeBar.currentUsageTime, 2);
        Assert.InRange(bars.moderatorChargeBar.currentUsageTime, (1 - 0.8f) * 2, (1 - 0.8f) * 2 + 0.03f);
    }
}
