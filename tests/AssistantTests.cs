/*
 * Checks the level's assistant: 150 frames in, it rests at x 1100 with the first line shown, each
 * Return moves to the next line and swaps the prompts, and Return after the last line slides it
 * right until it hides.
 */
using Xunit;
using static Play;

public class AssistantTests
{
    /// <summary>
    /// Return is held for exactly one frame so that its press and its release fall in separate
    /// frames.
    /// </summary>
    const string Return = "hold Return\nwait 1\nfree Return";

    [Fact]
    public void TheAssistantSlidesInTypesEachTextOnReturnAndHidesAfterTheLast()
    {
        From("Level", "wait 150");
        Assert.Equal(1100, Named("Assistant").transform.position.x);
        Assert.Equal("Welcome to the reactor.", Text("Dialog"));
        Assert.True(Named("Next Prompt").activeSelf);
        Then(Return, "wait 60");
        Assert.Equal("Plan where the uranium goes, then split it all.", Text("Dialog"));
        Assert.False(Named("Next Prompt").activeSelf);
        Assert.True(Named("Enter Prompt").activeSelf);
        Then(Return, "wait 10");
        Assert.True(Named("Assistant").transform.position.x > 1100);
        Then("wait 150");
        Assert.False(Named("Assistant").activeSelf);
    }

    [Fact]
    public void ReturnBeforeTheAssistantHasArrivedSkipsNoText()
    {
        // A Return at frame 5, before the assistant has arrived, must not advance the dialog, so
        // the first line is still shown 150 frames later.
        From("Level", "wait 5", Return, "wait 150");
        Assert.Equal("Welcome to the reactor.", Text("Dialog"));
    }
}
