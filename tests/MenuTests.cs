/*
 * Checks the menu scene: the buttons slide in from the left to their resting places, Play fades to
 * black while the music fades and then loads the level in planning, Quit asks the host to quit,
 * and Credits opens a scene whose Back button returns.
 */
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void TheButtonsSlideInAndPlayFadesToBlackWithTheMusicThenLoadsTheLevelInPlanning()
    {
        From("Menu", "wait 1");
        Assert.InRange(Named("Play").transform.position.x, 440, 480);
        Then("wait 99");
        Assert.Equal(new Vector3(640, 420), Named("Play").transform.position);
        Assert.Equal(new Vector3(640, 220), Named("Quit").transform.position);
        Then(Click(640, 420), "wait 20");
        var fade = Named("Fade").GetComponent<UnityEngine.UI.Image>();
        var music = Named("Music").GetComponent<AudioSource>();
        // Partway through the fade, the music volume equals one minus the fade's alpha, so picture
        // and sound fade together.
        Assert.InRange(fade.color.a, 0.2f, 0.9f);
        Assert.Equal(1 - fade.color.a, music.volume, 3);
        Then("wait 40");
        Assert.Equal("Level", Scene);
        Assert.Equal(GameState.Planning, GameManager.s.gameState);
    }

    [Fact]
    public void QuitEndsTheHost()
    {
        From("Menu", "wait 100", Click(640, 220));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CreditsOpensTheCreditsSceneAndBackReturnsToTheMenu()
    {
        From("Menu", "wait 100", Click(640, 320));
        Assert.Equal("Credits", Scene);
        Then(Click(640, 200));
        Assert.Equal("Menu", Scene);
    }
}
