/*
 * Checks the Prototype scene. Dragging from the ball draws a pull line, and releasing flings the
 * ball opposite the pull while the camera follows. A spawner adds spinning atoms that a fast hit
 * splits into three slowing neutrons, a wall destroys one object per cooldown, and NewUran places
 * its markers once the screen is drawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PrototypeTests
{
    [Fact]
    public void ADragFromTheBallFlingsItOppositeThePullAndTheCameraFollows()
    {
        From("Prototype", "mouse 640 360\npress 0\nwait 1\nmouse 400 420\nwait 1");
        var ball = Find<DragAndFling>();
        var line = ball.GetComponent<LineRenderer>();
        Assert.Equal(2, line.positionCount);
        // The pointer moves 240 pixels left and 60 up, which the line shows as (-4, 1), 60 pixels
        // per unit in this scene.
        Assert.Equal(new Vector3(-4, 1, 15), line.GetPosition(1));
        Then("release 0\nwait 1");
        Assert.Equal(0, line.positionCount);
        // On release the velocity is the pull reversed and tripled: (4, -1) × 3 = (12, -3).
        Assert.Equal(new Vector3(4, -1) * 3, (Vector3)ball.rb.velocity);
        Then("wait 10");
        Assert.True(Camera.main.transform.position.x > 1);
    }

    [Fact]
    public void TheSpawnerDropsSpinningAtomsThatAFastHitSplitsIntoSlowingNeutrons()
    {
        From("Prototype", "wait 1");
        Assert.Single(FindAll<ExperimentalUranAtomController>());
        // One atom exists after the first frame, and a second has been spawned 101 frames later.
        Then("wait 101");
        var atoms = FindAll<ExperimentalUranAtomController>();
        Assert.Equal(2, atoms.Length);
        var turn = atoms[0].transform.up;
        Then("wait 1");
        Assert.NotEqual(turn, atoms[0].transform.up);
        // The second atom is moved far away so that only the first is hit.
        atoms[1].transform.position = new Vector3(-20, 20);
        var ball = Find<DragAndFling>().GetComponent<NeutronController>();
        ball.transform.position = atoms[0].transform.position - new Vector3(1, 0);
        ball.SetDirection(new Vector2(5, 0));
        Then("wait 10");
        Assert.False(atoms[0]);
        var neutrons = FindAll<UnusableNeutronController>();
        Assert.Equal(3, neutrons.Length);
        var speed = neutrons[0].GetComponent<Rigidbody2D>().velocity.magnitude;
        Then("wait 1");
        // Each frame multiplies a thrown neutron's speed by 0.95.
        Assert.Equal(speed * 0.95f, neutrons[0].GetComponent<Rigidbody2D>().velocity.magnitude, 3);
    }

    [Fact]
    public void TheWallDestroysWhatHitsItOncePerCooldown()
    {
        From("Prototype", "wait 1");
        // The atom's first spawnOnExplode entry is thrown down at the wall as an unusable neutron.
        var unusable = Find<ExperimentalUranAtomController>().spawnOnExplode[0];
        var first = Object.Instantiate(unusable, new Vector3(0, -3), Quaternion.identity).GetComponent<UnusableNeutronController>();
        first.SetDirection(new Vector2(0, -20));
        Then("wait 10");
        Assert.False(first);
        var second = Object.Instantiate(unusable, new Vector3(0, -3), Quaternion.identity).GetComponent<UnusableNeutronController>();
        second.SetDirection(new Vector2(0, -20));
        // The second throw, 10 frames after the first, survives because the wall is still cooling
        // down.
        Then("wait 10");
        Assert.True(second);
    }

    [Fact]
    public void NewUranPlacesItsMarkersWhenTheScreenIsDrawn()
    {
        From("Prototype", "look");
        var markers = Find<NewUran>().futureNeutrons.Select(t => t.position).ToArray();
        // c = √½, so the first marker sits one unit from (-5, 2) along (-c, -c), down and to the
        // left; the other two markers lie along that direction turned by +30° and −30°.
        float c = System.MathF.Sqrt(0.5f), cos = System.MathF.Sqrt(3) / 2;
        Assert.Equal(new Vector3(-5 - c, 2 - c, 0), markers[0]);
        Assert.Equal(new Vector3(-5 - c * (cos - 0.5f), 2 - c * (cos + 0.5f), 0), markers[1]);
        Assert.Equal(new Vector3(-5 - c * (cos + 0.5f), 2 - c * (cos - 0.5f), 0), markers[2]);
    }
}
