/*
 * Checks the time bar. A right click sets the time scale to the slowdown ratio while the bar
 * drains, and a second right click restores normal time and locks the bar for a short cooldown
 * before it recharges at rechargeRate. Emptying the bar ends slow motion and locks it for a longer
 * cooldown.
 */
using UnityEngine;
using Xunit;
using static Play;

public class SlowMotionTests
{
    const string RightClick = "press 1\nwait 1\nrelease 1";

    [Fact]
    public void ARightClickSlowsTimeWhileTheBarDrainsAndASecondLocksItForTheReleaseCooldownThenItRefills()
    {
        From("Level", TwoAtomsFacingUp, Run, RightClick, "wait 1");
        var bar = GameManager.s.timeChargeBar;
        Assert.Equal(GameManager.s.slowdownRatio, Time.timeScale);
        float charge = bar.currentUsageTime;
        Then("wait 10");
        // In slow motion the drain is 10 frames × 0.02 × 0.3 = 0.06, scaled down like time.
        Assert.Equal(charge - 10 * 0.02f * 0.3f, bar.currentUsageTime, 4);
        Then(RightClick);
        Assert.Equal(1, Time.timeScale);
        charge = bar.currentUsageTime;
        // The release cooldown ends between 48 and 50 frames, and during it the bar neither drains
        // nor refills.
        Then("wait 48");
        Assert.False(bar.isCharged);
        Assert.Equal(charge, bar.currentUsageTime);
        Then("wait 2");
        Assert.True(bar.isCharged);
        charge = bar.currentUsageTime;
        Then("wait 5");
        Assert.Equal(charge + 5 * 0.02f * bar.rechargeRate, bar.currentUsageTime, 4);
    }

    [Fact]
    public void AnEmptiedBarEndsSlowMotionAndLocksForTheFullDepletionCooldown()
    {
        // The bar is empty by frame 340 and then stays locked for more than 140 frames but no more
        // than 160.
        From("Level", TwoAtomsFacingUp, Run, RightClick, "wait 340");
        var bar = GameManager.s.timeChargeBar;
        Assert.False(bar.isCharged);
        Assert.False(GameManager.s.isSlowedDown);
        Assert.Equal(1, Time.timeScale);
        Then("wait 140");
        Assert.False(bar.isCharged);
        Then("wait 20");
        Assert.True(bar.isCharged);
    }
}
