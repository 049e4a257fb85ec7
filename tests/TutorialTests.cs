/*
 * Follows the level's tutorial by reading the "Tutorial Text" object and the "Check" image, which
 * counts as lit only at alpha exactly 1. Each line's task is done either with scripted input or by
 * setting its conditions directly on TutorialSequence. The tests check that a line advances only
 * after a delay with its conditions still true, and that a line loaded quickly shows its own text.
 */
using UnityEngine.UI;
using Xunit;
using static Play;

public class TutorialTests
{
    static string Line => Text("Tutorial Text");
    static bool FirstCheckLit => Named("Check").GetComponent<Image>().color.a == 1;

    [Fact]
    public void EachLineTypesOutAndComesOneSecondAfterThePlayerDoesItsThings()
    {
        From("Level", "wait 60");
        Assert.Equal("Drag both uranium atoms from the slot onto the board.", Line);
        Assert.False(FirstCheckLit);
        Then(Drag(80, 60, 424, 360), Drag(80, 60, 640, 360));
        Assert.True(FirstCheckLit);
        Then("wait 100");
        Assert.Equal("Drag a blueprint's handle to aim its split.", Line);
        Then(Drag(424, 425, 424, 300), "wait 100");
        Assert.Equal("Move the view with WASD and zoom with the wheel.", Line);
        Then("hold W\nhold D\nwait 15\nfree W\nfree D\nscroll 1\nwait 120");
        Assert.Equal("Press Run, then hold the neutron and steer it into an atom.", Line);
        Then(Run);
        Shoot(-4.5f, 0, 8, 0);
        Then("wait 120");
        Assert.Equal("Right click to slow time down.", Line);
        Then("press 1\nwait 1\nrelease 1\nwait 170\npress 1\nwait 1\nrelease 1\nwait 120");
        Assert.Equal("Hold Space to pour water that stops neutrons.", Line);
        Then("hold Space\nwait 5\nfree Space\nwait 1");
        Assert.True(FirstCheckLit);
    }

    [Fact]
    public void ALineAdvancesOnlyWhenItsConditionsStillHoldOneSecondLater()
    {
        From("Level", "wait 60");
        var tutorial = Find<TutorialSequence>();
        var first = Line;
        // The condition holds for 40 steps and is then cleared, so the pending advance is dropped
        // and the first line stays after 60 more steps.
        tutorial.SetConditionOnCurrentLineTrue("PlaceUran");
        Then("wait 40");
        tutorial.SetConditionOnCurrentLineFalse("PlaceUran");
        Then("wait 60");
        Assert.Equal(first, Line);
        Assert.False(FirstCheckLit);
        tutorial.SetConditionOnCurrentLineTrue("PlaceUran");
        // Once the condition is set true again, the line is unchanged after 49 steps but changed
        // after 51, which bounds the delay.
        Then("wait 49");
        Assert.Equal(first, Line);
        Then("wait 2");
        Assert.NotEqual(first, Line);
    }

    [Fact]
    public void ALineThatLoadsWhileTheLastIsTypingKeepsItsOwnText()
    {
        From("Level", "wait 1");
        var tutorial = Find<TutorialSequence>();
        tutorial.typeoutSpeed = 0.05f;
        foreach (var condition in new[] { "PlaceUran", "UranRotate", "WASD", "Zoom", "ExplodeUran" })
        {
            tutorial.SetConditionOnCurrentLineTrue(condition);
            // WASD gets no wait, so Zoom is set while the next line may still be typing at the
            // slower typeoutSpeed.
            if (condition != "WASD") Then("wait 51");
        }
        Then("wait 150");
        Assert.Equal("Right click to slow time down.", Line);
    }
}
