/*
 * Checks planning in the level. Dragging from the atom slot at screen (80, 60) places a
 * grid-snapped blueprint and lowers the count, and a blueprint turns red while held over a wall,
 * near an atom or over UI. A refused drop removes the blueprint and returns the atom to its own
 * slot only. Placed blueprints can be moved and turned by their handle, the two sliders sum to
 * one, an empty slot brings in the run button, and the grid and panels follow the game state.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlanningTests
{
    /// <summary>
    /// Slot is the screen point of the atom slot, in the form a mouse command takes.
    /// </summary>
    const string Slot = "80 60";

    static AtomBlueprint[] Blueprints => FindAll<AtomBlueprint>();

    [Fact]
    public void DraggingFromTheSlotPlacesABlueprintAndCountsDown()
    {
        From("Level", "wait 60", Drag(80, 60, 424, 360));
        var placed = Assert.Single(Blueprints);
        // Screen (424, 360) is world (-3, 0): 216 pixels left of the centre (640, 360) at 72
        // pixels per unit.
        Assert.Equal(new Vector3(-3, 0, 0), placed.transform.position);
        // The slot starts with 2 atoms, so one placement leaves "1".
        Assert.Equal("1", Text("Count"));
    }

    [Fact]
    public void TheBlueprintFollowsThePointerAndTurnsRedOverAWallOrNearAnAtom()
    {
        // The second drag is never released: the held blueprint is checked over the wall cell at
        // (1, 3), then at (-2.5, 0), half a unit from the placed atom, and then at the free
        // centre.
        From("Level", "wait 60", Drag(80, 60, 424, 360), $"mouse {Slot}\npress 0\nwait 1\nmouse 712 576\nwait 2");
        // The held blueprint is the one not at (-3, 0).
        var dragged = Blueprints.Single(b => b.transform.position != new Vector3(-3, 0, 0));
        Assert.Equal(new Vector3(1, 3, 0), dragged.transform.position);
        Assert.Equal(Color.red, dragged.GetComponent<SpriteRenderer>().color);
        Then("mouse 460 360\nwait 1");
        Assert.Equal(Color.red, dragged.GetComponent<SpriteRenderer>().color);
        Then("mouse 640 360\nwait 1");
        Assert.NotEqual(Color.red, dragged.GetComponent<SpriteRenderer>().color);
    }

    [Theory]
    [InlineData(712, 576)] // a wall cell
    [InlineData(460, 360)] // half a unit from the placed atom, within two radii
    [InlineData(330, 80)]  // over the time slider
    public void ARefusedDropRemovesTheBlueprintAndGivesTheAtomBack(float x, float y)
    {
        From("Level", "wait 60", Drag(80, 60, 424, 360), Drag(80, 60, x, y), "wait 1");
        Assert.Single(Blueprints);
        Assert.Equal("1", Text("Count"));
    }

    [Fact]
    public void ARefusedDropGivesTheAtomBackToItsOwnSlotAlone()
    {
        From("Level", "wait 60");
        // A copy of the slot makes two slots holding 2 each; the refused drop returns its atom to
        // one slot only, so the total is 4 and not 5.
        Object.Instantiate(Find<UIDragSource>());
        Then(Drag(80, 60, 712, 576), "wait 1");
        Assert.Equal(4, FindAll<UIDragSource>().Sum(s => s.availableAmount));
    }

    [Fact]
    public void APlacedBlueprintCanBePickedUpAgain()
    {
        // Picking up the blueprint at (-3, 0) and dropping it at screen (640, 216) moves it to (0,
        // -2) with no change to the count.
        From("Level", "wait 60", Drag(80, 60, 424, 360), Drag(424, 360, 640, 216));
        Assert.Equal(new Vector3(0, -2, 0), Assert.Single(Blueprints).transform.position);
        Assert.Equal("1", Text("Count"));
    }

    [Fact]
    public void AMovedBlueprintStaysWhenALaterDropIsRefused()
    {
        // The refused third drag must not undo the earlier move.
        From("Level", "wait 60", Drag(80, 60, 424, 360), Drag(424, 360, 640, 216), Drag(80, 60, 712, 576), "wait 1");
        Assert.Equal(new Vector3(0, -2, 0), Assert.Single(Blueprints).transform.position);
        Assert.Equal("1", Text("Count"));
    }

    [Fact]
    public void DraggingTheHandleTurnsTheBlueprintAndItsLines()
    {
        // Dragging from (424, 425) to (524, 360), right of the blueprint, turns its up vector from
        // +y to +x.
        From("Level", "wait 60", Drag(80, 60, 424, 360), Drag(424, 425, 524, 360), "wait 1");
        var blueprint = Assert.Single(Blueprints);
        Assert.Equal(new Vector3(1, 0, 0), blueprint.transform.up);
        var ends = blueprint.GetComponentsInChildren<LineRenderer>().Select(l => l.GetPosition(1)).ToArray();
        Assert.Equal(new Vector3(17, 0, 0), ends[0]);
        Assert.Equal(new Vector3(-3 + 10 * System.MathF.Sqrt(3), 10, 0), ends[1]);
        Assert.Equal(new Vector3(-3 + 10 * System.MathF.Sqrt(3), -10, 0), ends[2]);
    }

    [Fact]
    public void TheSlidersAlwaysAddUpToOne()
    {
        // The values fit sliders centred at x 330 and 300 pixels wide: a drag ending at x 240
        // gives (240 − 330 + 150) / 300 = 0.2, and the other slider follows to 0.8.
        From("Level", "wait 60", Drag(330 - 90, 80, 330 - 90, 80));
        Assert.Equal(0.2f, SliderValue("Time Slider"), 3);
        Assert.Equal(0.8f, SliderValue("Moderator Slider"), 3);
        // On the moderator slider, x 450 gives (450 − 330 + 150) / 300 = 0.9, and time follows to
        // 0.1.
        Then(Drag(330, 30, 330 + 120, 30));
        Assert.Equal(0.9f, SliderValue("Moderator Slider"), 3);
        Assert.Equal(0.1f, SliderValue("Time Slider"), 3);
    }

    [Fact]
    public void AnEmptySlotSlidesTheRunButtonInAndShowsReady()
    {
        From("Level", "wait 60", Drag(80, 60, 424, 360), "wait 40");
        // While an atom is left in the slot, the run button stays off screen at x 1400 and Ready
        // is hidden; emptying the slot slides the button to 1180 and shows Ready.
        Assert.Equal(1400, Named("Run").transform.position.x);
        Assert.False(Named("Ready").activeSelf);
        Then(Drag(80, 60, 640, 360), "wait 40");
        Assert.Equal(1180, Named("Run").transform.position.x);
        Assert.True(Named("Ready").activeSelf);
    }

    [Fact]
    public void TheGridAndThePanelsFollowTheState()
    {
        From("Level", "wait 60");
        // The grid is opaque during planning and faded out 60 frames into the run, while the
        // planning panel drops from 0 to -200 and the game panel from 200 to 0.
        Assert.Equal(1, Find<UnityEngine.Tilemaps.Tilemap>().color.a);
        Assert.Equal(0, Named("Planning Panel").transform.position.y);
        Assert.Equal(200, Named("Game Panel").transform.position.y);
        Then(TwoAtomsFacingUp, Run, "wait 60");
        Assert.Equal(0, Find<UnityEngine.Tilemaps.Tilemap>().color.a);
        Assert.Equal(-200, Named("Planning Panel").transform.position.y);
        Assert.Equal(0, Named("Game Panel").transform.position.y);
    }
}
