/*
 * Drives the game from text: Main registers four scenes once, loads build index 0, then turns each
 * console line into one command until input ends or a quit is requested. Run either feeds mouse
 * and key state into Input, advances frames through Player.Frame, switches scene or calls Look.
 * Look writes the active scene to output as an indented tree of active objects, with their screen
 * positions and component values. Output can be swapped for another writer to capture the text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes in build order, loads the first, and runs one typed command
/// at a time against the player loop.
/// </summary>
public static class Host
{
    /// <summary>
    /// Every report from Run and Look is written here, so assigning another writer redirects all of
    /// it.
    /// </summary>
    public static TextWriter output = Console.Out;
    static bool registered;

    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Start()
    {
        // Start can run more than once, and without this flag each call would append the four
        // scenes to the build list again. Their order fixes the build indices, so Menu is 0 and
        // LoadScene(0) below opens it.
        if (!registered)
        {
            SceneManager.AddToBuild("Menu", Scenes.Menu);
            SceneManager.AddToBuild("Level", Level.Build);
            SceneManager.AddToBuild("Credits", Scenes.Credits);
            SceneManager.AddToBuild("Prototype", Scenes.Prototype);
            registered = true;
        }
        Player.Reset();
        // LoadScene only records a pending index; the frame run right after it is what lets the
        // menu appear before the first command is read.
        SceneManager.LoadScene(0);
        Player.Frame();
    }

    public static void Run(string line)
    {
        // Repeated spaces yield no empty words, so a blank line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Arguments parse with the invariant culture, so "0.5" works under any locale. A missing
        // argument throws IndexOutOfRangeException and a non-number throws FormatException;
        // neither is caught here.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "mouse": Input.MoveMouse(Number(1), Number(2)); break;
            // Button numbers are truncated floats, so "press 1.7" presses button 1.
            case "press": Input.Press((int)Number(1)); break;
            case "release": Input.Release((int)Number(1)); break;
            // Key names must match KeyCode members exactly, such as Space or W; any other word
            // makes Enum.Parse throw.
            case "hold": Input.Hold(Enum.Parse<KeyCode>(words[1])); break;
            case "free": Input.Free(Enum.Parse<KeyCode>(words[1])); break;
            case "scroll": Input.Scroll(Number(1)); break;
            case "wait":
                // Runs the given number of frames, truncated, and stops early once a quit is
                // requested; "wait 0" runs none.
                for (int i = 0; i < (int)Number(1) && !Application.quitRequested; i++) Player.Frame();
                break;
            case "scene":
                // An unknown name logs an error and leaves the pending index at -1, so the frame
                // after it keeps the current scene.
                SceneManager.LoadScene(words[1]);
                Player.Frame();
                break;
            case "look": Look(); break;
            default: output.WriteLine($"unknown command: {line}"); break;
        }
    }

    static void Look()
    {
        var state = GameManager.s != null ? GameManager.s.gameState.ToString() : "none";
        output.WriteLine($"scene {SceneManager.GetActiveScene().name}  state {state}  timeScale {Time.timeScale:F2}");
        Player.DrawGizmos();
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root, "");
    }

    static void Print(GameObject g, string indent)
    {
        // An inactive object is skipped together with its whole subtree, because the recursion
        // below is never reached.
        if (!g.activeSelf) return;
        var p = g.transform.position;
        // UI objects already sit in screen pixels, and without a camera the world position is
        // printed as is. With the level camera at (0, 0, -10) and size 5, the neutron at (-6, 0)
        // prints as screen (208, 360).
        var screen = g.transform is RectTransform || Camera.main == null ? p : Camera.main.WorldToScreenPoint(p);
        var shows = g.transform is RectTransform ? "" : $" world {p}";
        shows += $" screen ({screen.x:F0}, {screen.y:F0})";
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) shows += $" sprite {sprite.color}";
        if (g.GetComponent<Image>() is Image image) shows += $" image {image.color}";
        if (g.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) shows += $" text \"{text.text}\"";
        if (g.GetComponent<Slider>() is Slider slider) shows += $" slider {slider.value:F2}";
        if (g.GetComponent<LineRenderer>() is LineRenderer line)
            shows += " line " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition));
        if (g.GetComponent<Rigidbody2D>() is Rigidbody2D body) shows += $" velocity {body.velocity}";
        if (g.GetComponent<AudioSource>() is AudioSource audio) shows += $" volume {audio.volume:F2}";
        if (g.GetComponent<Tilemap>() is Tilemap tilemap) shows += $" tiles {tilemap.color} walls " + string.Join(" ", tilemap.cells.Select(c => $"({c.x}, {c.y})"));
        output.WriteLine($"{indent}{g.name}{shows}");
        for (int i = 0; i < g.transform.childCount; i++) Print(g.transform.GetChild(i).gameObject, indent + "  ");
    }
}
