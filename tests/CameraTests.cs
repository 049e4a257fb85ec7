/*
 * Checks the level camera: D-key movement, middle-button drag panning, and wheel zoom with the
 * background rescaled, all kept inside the box that the CameraBarriers markers span.
 */
using UnityEngine;
using Xunit;
using static Play;

public class CameraTests
{
    [Fact]
    public void WasdMovesMiddleDragPansAndTheWheelZoomsAllWithinTheBarriers()
    {
        From("Level", "wait 60", "hold D\nwait 50\nfree D\nwait 1");
        var camera = Camera.main;
        // After holding D for 50 frames, the camera's centre is half a view width (5 × aspect at
        // size 5) short of x 12, so the view's right edge sits on the barrier at 12.
        Assert.Equal(12 - camera.aspect * 5, camera.transform.position.x, 3);
        Then("mouse 640 360\npress 2\nwait 1\nmouse 712 360\nwait 1\nrelease 2\nwait 1");
        // A middle drag of 72 pixels to the right moves the camera one unit left, against the
        // pointer.
        Assert.Equal(12 - camera.aspect * 5 - 1, camera.transform.position.x, 3);
        Then("scroll 1\nwait 1");
        Assert.Equal(4, camera.orthographicSize);
        // The background scale follows the zoom as 18 / 5 × size, so at size 4 it is 14.4 on each
        // axis.
        Assert.Equal(Vector3.one * 18 / 5 * 4, Named("Background").transform.localScale);
        Then("scroll 2\nwait 1\nscroll 2\nwait 1");
        Assert.Equal(3, camera.orthographicSize);
        Then("scroll -10\nwait 1");
        // Zooming far out stops where the view's width, 2 × size × aspect, reaches 24 units, which
        // gives size 12 / aspect, and the camera is then centred at x 0.
        Assert.Equal(12 / camera.aspect, camera.orthographicSize, 4);
        Assert.Equal(0, camera.transform.position.x, 4);
    }

    [Fact]
    public void TheBarriersSpanTheirMarkersAloneWhenTheyLeaveOutTheOrigin()
    {
        From("Level", "wait 1");
        var barriers = Find<CameraBarriers>();
        barriers.transform.GetChild(0).position = new Vector3(2, 1, 0);
        barriers.transform.GetChild(1).position = new Vector3(20, 12, 0);
        Then("look");
        // Markers at (2, 1) and (20, 12) give a box of their span alone, centred at (11, 6.5),
        // with no stretch to include the origin; a single marker gives a box centred on itself.
        Assert.Equal(new Vector3(11, 6.5f, 0), barriers.bounds.center);
        var made = new GameObject("Barriers");
        new GameObject("Corner").transform.parent = made.transform;
        made.transform.GetChild(0).position = new Vector3(2, 1, 0);
        Assert.Equal(new Vector3(2, 1, 0), made.AddComponent<CameraBarriers>().bounds.center);
    }
}
