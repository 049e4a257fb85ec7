/*
 * Checks the moderator: holding Space pours one water molecule per frame at the pointer and drains
 * the bar; the water stops neutrons and then fades away. Releasing Space starts the cooldown even
 * in slow motion, and barrier posts also stop neutrons.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ModeratorTests
{
    [Fact]
    public void HoldingSpacePoursWaterThatDrainsTheBarAndStopsNeutronsThenFadesAway()
    {
        From("Level", TwoAtomsFacingUp, Run);
        var bar = GameManager.s.moderatorChargeBar;
        float charge = bar.currentUsageTime;
        // Screen point (424, 576) is world (-3, 3), so every molecule must land within 0.5 of it.
        Then("mouse 424 576\nhold Space\nwait 10");
        var water = FindAll<WaterMoleculeController>();
        Assert.Equal(10, water.Length);
        Assert.All(water, w => Assert.True(Vector2.Distance(w.transform.position, new Vector2(-3, 3)) <= 0.5f));
        // Ten frames at 0.02 each drain 0.2 from the bar.
        Assert.Equal(charge - 10 * 0.02f, bar.currentUsageTime, 3);
        Then("free Space\nwait 1");
        Assert.False(bar.isCharged);
        var neutron = Shoot(-6, 3, 8, 0);
        Then("wait 40");
        Assert.Equal(0, neutron.GetComponent<Rigidbody2D>().velocity.magnitude);
        Assert.InRange(neutron.transform.position.x, -4, -2);
        // Forty frames after Space is freed, the first molecule's alpha has fallen to between 0.6
        // and 0.8; 110 frames later all the water is gone.
        Assert.InRange(water[0].GetComponent<SpriteRenderer>().color.a, 0.6f, 0.8f);
        Then("wait 110");
        Assert.Empty(FindAll<WaterMoleculeController>());
    }

    [Fact]
    public void ReleasingSpaceInSlowMotionStillStartsTheCooldown()
    {
        // The right click turns on slow motion first, so Space is both held and freed while time
        // is slowed.
        From("Level", TwoAtomsFacingUp, Run, "mouse 424 576\npress 1\nwait 1\nrelease 1\nhold Space\nwait 10\nfree Space\nwait 1");
        Assert.False(GameManager.s.moderatorChargeBar.isCharged);
    }

    [Fact]
    public void ANeutronThatHitsABarrierPostStops()
    {
        From("Level", TwoAtomsFacingUp, Run);
        var neutron = Shoot(-8, 2, 0, 8);
        Then("wait 30");
        Assert.Equal(0, neutron.GetComponent<Rigidbody2D>().velocity.magnitude);
    }
}
