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
    /// <summary>Starts the host afresh, then runs each command line.</summary>
    public static string From(string scene, params string[] commands)
    {
        var output = new StringWriter();
        Host.output = output;
        Host.Start();
        if (scene != "Menu") Host.Run("scene " + scene);
        Then(commands);
        return output.ToString();
    }

    public static void Then(params string[] commands)
    {
        foreach (var line in commands.SelectMany(c => c.Split('\n'))) Host.Run(line);
    }

    /// <summary>Presses the left button at a point, drags to another and releases there.</summary>
    public static string Drag(float x, float y, float toX, float toY) =>
        $"mouse {x} {y}\npress 0\nwait 1\nmouse {toX} {toY}\nwait 2\nrelease 0\nwait 1";

    public static string Click(float x, float y) => Drag(x, y, x, y);

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static T[] FindAll<T>() where T : Object => Object.FindObjectsOfType<T>();
    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Named(string name) => FindAll<Transform>().First(t => t.gameObject.name == name).gameObject;
    public static string Text(string name) => Named(name).GetComponent<TextMeshProUGUI>().text;
    public static float SliderValue(string name) => Named(name).GetComponent<Slider>().value;
}
