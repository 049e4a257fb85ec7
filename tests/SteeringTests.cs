/*
 * Drives the level through scripted input steps to check neutron steering. A held neutron shows
 * its controlled color, accelerates toward the pointer with speed capped at maxSpeed, and after
 * release coasts with its speed scaled by damping each step. A press gives control only to the
 * nearest neutron.
 */
using UnityEngine;
using Xunit;
using static Play;

public class SteeringTests
{
    [Fact]
    public void HoldingANeutronPullsItTowardThePointerUpToMaxSpeedAndReleaseLetsGo()
    {
        From("Level", TwoAtoms, Run, Steer, "wait 5");
        var neutron = Find<NeutronController>();
        var body = neutron.GetComponent<Rigidbody2D>();
        Assert.Equal(neutron.controlledColor, neutron.GetComponent<SpriteRenderer>().color);
        Assert.True(body.velocity.x > 0 && body.velocity.y == 0);
        // Every single step must stay within maxSpeed, allowing 1e-4 for float error, and after 20
        // steps the speed has reached that cap.
        for (int i = 0; i < 20; i++)
        {
            Then("wait 1");
            Assert.True(body.velocity.magnitude <= neutron.maxSpeed + 1e-4f);
        }
        Assert.Equal(neutron.maxSpeed, body.velocity.magnitude, 3);
        Then("release 0\nwait 1");
        Assert.Equal(neutron.uncontrolledColor, neutron.GetComponent<SpriteRenderer>().color);
        var speed = body.velocity.magnitude;
        Then("wait 1");
        Assert.Equal(speed * neutron.damping, body.velocity.magnitude, 3);
    }

    [Fact]
    public void APressGivesControlToTheNeutronNearestThePointerOnly()
    {
        From("Level", TwoAtoms, Run);
        var far = Find<NeutronController>();
        var near = Object.Instantiate(far, new Vector3(-5.5f, 0), Quaternion.identity);
        Then("mouse 244 360\npress 0\nwait 2");
        Assert.Equal(near.controlledColor, near.GetComponent<SpriteRenderer>().color);
        Assert.Equal(far.uncontrolledColor, far.GetComponent<SpriteRenderer>().color);
    }
}
