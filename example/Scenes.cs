/*
 * Builds game objects in code and holds the scenes other than the level. Make and MakeUI create
 * plain and UI objects, and Add attaches a component and runs a setter on it at once. Sprite,
 * Image, Text, Button, Camera, Canvas and Fade combine those into common pieces, which Level
 * reaches through using static. Menu, Credits and Prototype are build actions like Level.Build,
 * and UnusableNeutron makes a prefab shared by Level and Prototype.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes as the editor would hold them, built in code. Art is a blank placeholder: a sprite or an
/// image is a colour and a size.
/// </summary>
public static class Scenes
{
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        // The parent is set before the position, so x, y and z are local to it; with no parent
        // they are world coordinates.
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>A UI rect in screen pixels, centred on x, y.</summary>
    public static GameObject MakeUI(string name, Transform parent, float x, float y, float width = 0, float height = 0)
    {
        // Width and height default to 0, so a bare MakeUI gives a zero-size rect that serves only
        // as a position or a container.
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.parent = parent;
        var rect = (RectTransform)g.transform;
        rect.anchoredPosition = new Vector2(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return g;
    }

    public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
    {
        var c = g.AddComponent<T>();
        // The setter runs before the component is returned, so its fields are already set on the
        // caller's next line; a null setter leaves the defaults.
        set?.Invoke(c);
        return c;
    }

    public static RectTransform Rect(this GameObject g) => (RectTransform)g.transform;
    public static SpriteRenderer Sprite(this GameObject g, Color color) => g.Add<SpriteRenderer>(s => s.color = color);
    public static Image Image(this GameObject g, Color color) => g.Add<Image>(i => i.color = color);

    public static TextMeshProUGUI Text(Transform parent, string name, float x, float y, string text) =>
        MakeUI(name, parent, x, y).Add<TextMeshProUGUI>(t => t.text = text);

    public static Button Button(Transform parent, string label, float x, float y, float width = 200, float height = 60)
    {
        // The object is named after its label and gets a child text with the same label. Button is
        // added last and returned, so callers can wire onClick directly.
        var g = MakeUI(label, parent, x, y, width, height);
        g.Image(new Color(0.3f, 0.3f, 0.4f));
        Text(g.transform, "Label", 0, 0, label);
        return g.Add<Button>();
    }

    public static Camera Camera(float size = 5)
    {
        // At z -10 with orthographic size 5, the view is 10 units tall on 720 pixels, which is 72
        // pixels a unit; Prototype passes 6 for a wider view.
        return Make("Main Camera", null, 0, 0, -10).Add<Camera>(c => c.orthographicSize = size);
    }

    public static Transform Canvas() => MakeUI("Canvas", null, 0, 0).transform;

    /// <summary>A full-screen black image whose Animator clip "Fade" takes its alpha from 0 to exactly 1.</summary>
    public static Image Fade(Transform canvas)
    {
        var g = MakeUI("Fade", canvas, 640, 360, 1280, 720);
        // The image starts clear and ignores raycasts, so before a fade the overlay neither shows
        // nor blocks buttons.
        var image = g.Add<Image>(i => { i.color = Color.clear; i.raycastTarget = false; });
        // The Fade clip lasts 1 second, and its pose sets the black's alpha to the clip's
        // progress.
        g.Add<Animator>().clips["Fade"] = (1f, a => image.color = new Color(0, 0, 0, a));
        return image;
    }

    public static void Menu()
    {
        Camera();
        var background = Make("Background", null, 0, 0, 1);
        // Scaled 18 by 10, close to the default camera's 17.8 by 10 unit view, and white, so the
        // colours it crossfades show unchanged.
        background.transform.localScale = new Vector3(18, 10, 1);
        background.Sprite(Color.white);
        background.Add<CrossFadeSpriteColor>(c => { c.startColor = new Color(0.1f, 0.1f, 0.3f); c.endColor = new Color(0.3f, 0.1f, 0.3f); });
        var canvas = Canvas();
        MakeUI("Logo", canvas, 640, 600, 200, 80).Image(new Color(0.9f, 0.8f, 0.2f)).gameObject.Add<UIRotationController>();
        var menu = Make("Main Menu").Add<MainMenu>();
        var music = Make("Music").Add<AudioSource>();
        var fade = Fade(canvas);
        var fader = fade.gameObject.Add<FadeScreenContoller>(f => { f.black = fade; f.anim = fade.GetComponent<Animator>(); });
        fader.onFadeEnd.AddListener(menu.PlayGame);
        fade.gameObject.Add<AudioFadeController>(a => { a.fadeImage = fade; a.audioSource = music; });
        // Play goes through the fader, whose onFadeEnd calls PlayGame, while Credits and Quit act
        // at once.
        var buttons = new List<(string label, UnityEngine.Events.UnityAction click)> { ("Play", fader.OnButtonClick), ("Credits", menu.Credits), ("Quit", menu.QuitGame) };
        for (int i = 0; i < buttons.Count; i++)
        {
            var button = Button(canvas, buttons[i].label, 640, 420 - 100 * i, 240, 70);
            button.onClick.AddListener(buttons[i].click);
            // Each button ends at its own place and starts 200 pixels to the left of it; the rows
            // sit at y 420, 320 and 220.
            button.gameObject.Add<SlideButtonUponLoad>(s => { s.endPosition = s.transform.localPosition; s.startPosition = s.endPosition - new Vector3(200, 0); });
        }
    }

    public static void Credits()
    {
        Camera();
        var canvas = Canvas();
        Text(canvas, "Credits", 640, 450, "A puzzle about fission.\nMade by its team.");
        var changer = Make("Scene Changer").Add<SceneChanger>();
        Button(canvas, "Back", 640, 200).onClick.AddListener(() => changer.ChangeScene("Menu"));
    }

    public static void Prototype()
    {
        Make("Game Manager").Add<GameManager>(m => m.winnable = false);
        var unusable = UnusableNeutron();
        var atom = Player.Asset(Make("Unstable Uranium"));
        atom.Add<CircleCollider2D>(c => c.radius = 0.4f);
        atom.Sprite(new Color(0.6f, 0.2f, 0.8f));
        atom.Add<ExperimentalUranAtomController>(a => { a.velocityThreshold = 1; a.spawnRadius = 0.6f; a.spawnOnExplode = new List<GameObject> { unusable, unusable, unusable }; });

        var ball = Make("Ball");
        var rb = ball.Add<Rigidbody2D>();
        var sprite = ball.Sprite(Color.white);
        var solid = ball.Add<CircleCollider2D>(c => c.radius = 0.3f);
        var click = ball.Add<CircleCollider2D>(c => { c.radius = 0.6f; c.isTrigger = true; });
        // The uncontrolled colour is white to match the ball's white sprite.
        ball.Add<NeutronController>(n => { n.damping = 0.99f; n.neutronCollider = solid; n.clickCollider = click; n.uncontrolledColor = Color.white; });
        ball.Add<LineRenderer>(l => l.positionCount = 0);
        ball.Add<LineTrajectory>();
        ball.Add<DragAndFling>(d => { d.spriteRenderer = sprite; d.rb = rb; d.minPower = new Vector2(-4, -4); d.maxPower = new Vector2(4, 4); d.power = 3; });
        // The camera is made after the ball because its follow target is taken from ball.transform
        // at once.
        Camera(6).gameObject.Add<CameraFollow>(f => f.target = ball.transform);

        Make("Uranium Spawner", null, 6, 2).Add<UranAtomSpawner>(s => { s.uranAtomPrefab = atom; s.spawnRate = 2; s.spawnRadius = 2; });
        var wall = Make("Wall", null, 0, -6);
        wall.Add<CircleCollider2D>(c => c.radius = 1.5f);
        wall.Sprite(new Color(0.5f, 0.5f, 0.5f));
        wall.Add<ObjectDestroyer>();

        var newUran = Make("New Uranium", null, -5, 2);
        newUran.Sprite(new Color(0.2f, 0.8f, 0.2f));
        // The hit marker at (0.7, 0.7) lies about 0.99 from the centre, close to the radius of 1
        // given below.
        var hit = Make("Hit", newUran.transform, 0.7f, 0.7f).transform;
        var markers = new List<Transform>();
        for (int i = 0; i < 3; i++) markers.Add(Make("Future Neutron", newUran.transform).transform);
        newUran.Add<NewUran>(n => { n.hitPosition = hit; n.futureNeutrons = markers; n.radius = 1; n.angle = 30; });
    }

    public static GameObject UnusableNeutron()
    {
        // Each call makes a separate prefab; Level and Prototype each call it once and list the
        // result several times.
        var g = Player.Asset(Make("Unusable Neutron"));
        g.Add<Rigidbody2D>();
        g.Add<CircleCollider2D>(c => c.radius = 0.15f);
        g.Sprite(new Color(0.5f, 0.5f, 0.5f));
        g.Add<UnusableNeutronController>();
        return g;
    }
}
