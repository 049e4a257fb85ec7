using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with its own commands; the engine's state is static, so one test at a time.</summary>
public static class Play
{
    /// <summary>Starts the host afresh with its printing kept out of the test log, then runs each command line.</summary>
    public static void From(string scene, params string[] commands)
    {
        Host.output = new StringWriter();
        Host.Start();
        if (scene != "Menu") Host.Run("scene " + scene);
        Then(commands);
    }

    public static void Then(params string[] commands)
    {
        foreach (var line in commands.SelectMany(c => c.Split('\n'))) Host.Run(line);
    }

    /// <summary>Presses the left button at a point, drags to another and releases there.</summary>
    public static string Drag(float x, float y, float toX, float toY) =>
        $"mouse {x} {y}\npress 0\nwait 1\nmouse {toX} {toY}\nwait 2\nrelease 0\nwait 1";

    public static string Click(float x, float y) => Drag(x, y, x, y);

    static readonly string PlaceTwo = string.Join("\n", "wait 60", Drag(80, 60, 424, 360), Drag(80, 60, 640, 360));

    /// <summary>
    /// Plans the level: one atom at (-3, 0) turned to split toward +x, one at (0, 0) in its path, and
    /// waits for the run button to slide in.
    /// </summary>
    public static readonly string TwoAtoms = string.Join("\n", PlaceTwo, Drag(424, 425, 524, 360), "wait 40");

    /// <summary>The same two atoms, both left facing up, so neither splits toward the other.</summary>
    public static readonly string TwoAtomsFacingUp = PlaceTwo + "\nwait 40";

    public static readonly string Run = Click(1180, 60);

    /// <summary>Sends a copy of the level's neutron from a point with a velocity.</summary>
    public static NeutronController Shoot(float x, float y, float vx, float vy)
    {
        var neutron = Object.Instantiate(Named("Neutron").GetComponent<NeutronController>(), new Vector3(x, y), Quaternion.identity);
        neutron.SetDirection(new Vector2(vx, vy));
        return neutron;
    }

    /// <summary>Holds the neutron at (-6, 0) and pulls it toward the right.</summary>
    public static readonly string Steer = "mouse 208 360\npress 0\nwait 1\nmouse 700 360";

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static T[] FindAll<T>() where T : Object => Object.FindObjectsOfType<T>();
    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Named(string name) => SceneManager.GetActiveScene().GetRootGameObjects()
        .SelectMany(g => g.GetComponentsInChildren<Transform>()).First(t => t.gameObject.name == name).gameObject;
    public static string Text(string name) => Named(name).GetComponent<TextMeshProUGUI>().text;
    public static float SliderValue(string name) => Named(name).GetComponent<Slider>().value;
}
