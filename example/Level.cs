/*
 * Builds the whole level scene in one pass: prefab objects first, then the board, the sliding HUD,
 * the tutorial, the assistant, and the pause, game over and win screens. Each component's fields
 * and UnityEvent listeners are wired as the objects are made. Every Add runs its setter at once,
 * so an object has to exist before a later component can be handed it. Where the component that
 * needs a reference is made first, as with the inventory, its fields are assigned after the
 * widgets exist. Several objects are shared between components, among them the neutron prefab, the
 * uranium prefab and the moderator bar.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The level: one board of 17.8 x 10 units on screen (72 pixels a unit), two uranium atoms to plan,
/// one neutron to steer and one unstable atom to keep away from.
/// </summary>
public static class Level
{
    /// <summary>
    /// Used both for the neutron's sprite and as its uncontrolled colour, so a fresh neutron
    /// already shows the colour it returns to.
    /// </summary>
    static readonly Color neutronColor = new(0.3f, 0.8f, 1f);

    public static void Build()
    {
        // Prefabs.
        var neutron = Player.Asset(Neutron(0, 0));
        // The krypton prefab becomes the third entry of the uranium's spawn list below; it has its
        // own body and a 0.2 collider.
        var krypton = Player.Asset(Make("Krypton"));
        krypton.Add<Rigidbody2D>();
        krypton.Add<CircleCollider2D>(c => c.radius = 0.2f);
        krypton.Sprite(new Color(1f, 0.6f, 0.2f));
        krypton.Add<UnusableNeutronController>();
        krypton.Add<KryptonNotify>();
        var water = Player.Asset(Make("Water"));
        water.Add<CircleCollider2D>(c => c.radius = 0.2f);
        water.Sprite(new Color(0.2f, 0.4f, 1f));
        water.Add<WaterMoleculeController>(w => w.lifespan = 3);
        var explosions = new List<GameObject>();
        // The blue explosion is created first and the red one second, and the uranium setter below
        // relies on that order when it takes indices 0 and 1.
        foreach (var (name, color) in new[] { ("Explosion Blue", new Color(0.3f, 0.5f, 1f)), ("Explosion Red", new Color(1f, 0.3f, 0.2f)) })
        {
            var explosion = Player.Asset(Make(name));
            explosion.Sprite(color);
            explosion.Add<DestroyAfterTime>(d => d.destroyTime = 0.5f);
            explosions.Add(explosion);
        }
        var uran = Player.Asset(Make("Uran"));
        uran.Add<Rigidbody2D>();
        uran.Add<CircleCollider2D>(c => c.radius = 0.4f);
        uran.Sprite(new Color(0.2f, 0.9f, 0.3f));
        uran.Add<UranAtomControl>(u =>
        {
            u.velocityThreshold = 2; u.spawnSpeed = 8; u.spawnRadius = 0.8f; u.angleDifference = 30; u.radiatedEnergy = 1;
            // The list names the neutron prefab twice and the krypton prefab once.
            u.spawnOnExplode = new List<GameObject> { neutron, neutron, krypton };
            u.explosionParticlesPrefabBlue = explosions[0]; u.explosionParticlesPrefabRed = explosions[1];
        });
        var blueprint = Player.Asset(Make("Uran Blueprint"));
        blueprint.Add<CircleCollider2D>(c => c.radius = 0.4f);
        blueprint.Sprite(new Color(0.6f, 1f, 0.6f, 0.6f));
        for (int i = 0; i < 3; i++) Make("Line", blueprint.transform).Add<LineRenderer>();
        // The handle sits 0.9 units above the blueprint's centre and 0.1 nearer the camera, and
        // its Rotator is given the blueprint itself as the object to turn.
        var handle = Make("Rotation Handle", blueprint.transform, 0, 0.9f, -0.1f);
        handle.Add<CircleCollider2D>(c => c.radius = 0.25f);
        handle.Sprite(Color.white);
        handle.Add<Rotator>(r => r.rotationOverlay = blueprint);
        blueprint.Add<AtomBlueprint>(b => b.uranAtomPrefab = uran);

        // The board.
        var camera = Scenes.Camera();
        // Parented to the camera so it follows the view. Local z 11 under a camera at z -10 puts
        // it at world z 1, behind the pieces at z 0.
        var background = Make("Background", camera.transform, 0, 0, 11);
        background.transform.localScale = Vector3.one * 18;
        background.Sprite(new Color(0.05f, 0.05f, 0.15f));
        // The two corners are mirror images through the origin, at (-12, -7, -11) and (12, 7, 11).
        var barriers = Make("Camera Barriers").Add<CameraBarriers>();
        Make("Corner", barriers.transform, -12, -7, -11);
        Make("Corner", barriers.transform, 12, 7, 11);
        var walls = Make("Walls");
        var tilemap = walls.Add<Tilemap>();
        // Wall cells are one unit each, measured from the tilemap's position. With Walls at the
        // origin, cell (1, 2) covers x from 1 to 2 and y from 2 to 3, and the three cells form an
        // L.
        foreach (var (x, y) in new[] { (1, 2), (1, 3), (2, 3) }) tilemap.SetColliderType(new Vector3Int(x, y, 0), Tile.ColliderType.Sprite);
        walls.Add<AppearOnGameState>(a => { a.appearState = GameState.Planning; a.tilemap = tilemap; });
        // Three barrier posts are made, each with a 0.3 collider and a GameBarrier.
        foreach (var (x, y) in new[] { (-8f, 4f), (-8f, -4f), (8f, -4f) })
        {
            var post = Make("Barrier Post", null, x, y);
            post.Add<CircleCollider2D>(c => c.radius = 0.3f);
            post.Sprite(new Color(0.5f, 0.5f, 0.5f));
            post.Add<GameBarrier>();
        }
        Make("Neutron Handler").Add<NeutronHandler>();
        // A live neutron, separate from the prefab above; at x -6 it appears at screen pixel (208,
        // 360).
        Neutron(-6, 0);
        // The unstable atom at (6, -3) shows at screen (1072, 144); its spawn list holds the
        // unusable neutron twice, not the live neutron prefab.
        var unstable = Make("Unstable Atom", null, 6, -3);
        unstable.Add<CircleCollider2D>(c => c.radius = 0.4f);
        unstable.Sprite(new Color(0.6f, 0.2f, 0.8f));
        var unusable = UnusableNeutron();
        unstable.Add<ExperimentalUranAtomController>(a => { a.velocityThreshold = 2; a.spawnRadius = 0.6f; a.spawnOnExplode = new List<GameObject> { unusable, unusable }; });
        Make("Event System").Add<EventSystem>();

        // The HUD: the planning panel and the game panel slide between two layouts.
        var canvas = Canvas();
        // Both panels start where the planning layout places them, planning at (0, 0) and game at
        // (0, 200), so the level opens in the planning arrangement. The game layout moves each
        // panel 200 pixels down, and UISwitch gets the two layouts as its targets.
        var ui = MakeUI("UI", canvas, 0, 0);
        var planning = MakeUI("Planning Panel", ui.transform, 0, 0).transform;
        var game = MakeUI("Game Panel", ui.transform, 0, 200).transform;
        var gameLayout = MakeUI("Game Layout", canvas, 0, 0).transform;
        MakeUI("Planning Panel Place", gameLayout, 0, -200);
        MakeUI("Game Panel Place", gameLayout, 0, 0);
        var planningLayout = MakeUI("Planning Layout", canvas, 0, 0).transform;
        MakeUI("Planning Panel Place", planningLayout, 0, 0);
        MakeUI("Game Panel Place", planningLayout, 0, 200);
        Make("UI Switch").Add<UISwitch>(s =>
        {
            // The two keyframes make a straight line from 0 to 1, so the slide progresses
            // linearly.
            s.changeSpeed = 2; s.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            s.uiParent = ui.Rect(); s.uiGameState = (RectTransform)gameLayout; s.uiBlueprintState = (RectTransform)planningLayout;
        });

        var bars = new List<ChargeBarController>();
        // The time bar is built first and the moderator bar second. GameManager and
        // ModeratorController below read bars[0] and bars[1] by that order, so both of them share
        // the moderator bar.
        foreach (var (name, y) in new[] { ("Time Bar", 690f), ("Moderator Bar", 650f) })
        {
            var bar = MakeUI(name, game, 200, y);
            // The sliders are not interactable, so only code moves the charge they show.
            MakeUI("Charge", bar.transform, 0, 0, 300, 20).Add<Slider>(s => s.interactable = false);
            bars.Add(bar.Add<ChargeBarController>(c => { c.fullDepletionCooldownTime = 3; c.releasedCooldownTime = 1; c.rechargeRate = 0.5f; }));
        }
        var energy = MakeUI("Energy Bar", game, 1150, 650, 120, 60);
        energy.Image(new Color(0.2f, 0.2f, 0.2f));
        var needle = MakeUI("Needle", energy.transform, 0, 0, 4, 50);
        needle.Image(Color.red);
        // Setting up to (-1, 1) turns Empty 45 degrees to the left, and (1, 1) turns Full 45
        // degrees to the right. The needle is given these as its two limits, a 90-degree span.
        var minRot = MakeUI("Empty", energy.transform, 0, 0);
        minRot.transform.up = new Vector3(-1, 1);
        var maxRot = MakeUI("Full", energy.transform, 0, 0);
        maxRot.transform.up = new Vector3(1, 1);
        var energyBar = energy.Add<EnergyBarUI>(e => { e.arrowSpeed = 1; e.arrowPivot = needle.Rect(); e.minRot = minRot.Rect(); e.maxRot = maxRot.Rect(); });

        var gameManager = Make("Game Manager").Add<GameManager>(m =>
        {
            m.slowdownRatio = 0.3f; m.maxChargeTime = 4; m.maxModeratorTime = 2; m.maxForcedSlowdownTime = 0.2f;
            m.forcedSlowdownCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 1));
            m.timeChargeBar = bars[0]; m.moderatorChargeBar = bars[1]; m.energyBar = energyBar;
        });
        // The game manager's object also carries the blueprint-to-game switch, which is handed the
        // real uranium prefab.
        gameManager.gameObject.Add<BlueprintToGameSwitch>(b => b.objectToSpawn = uran);
        var moderator = Make("Moderator").Add<ModeratorController>(m => { m.waterAtomPrefab = water; m.spawnRadius = 0.5f; m.barController = bars[1]; });

        // The inventory is created before the widgets it drives, so their references are filled in
        // further down, once those widgets exist.
        var inventory = Make("Inventory").Add<InventoryManager>(m => { m.tilemap = tilemap; m.appearSpeed = 2; m.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)); });
        var slot = MakeUI("Uranium Slot", planning, 80, 60, 100, 100);
        slot.Image(new Color(0.3f, 0.3f, 0.3f));
        var placeholder = MakeUI("Uranium", slot.transform, 0, 0, 60, 60);
        placeholder.Image(new Color(0.2f, 0.9f, 0.3f));
        var count = Text(slot.transform, "Count", 35, -35, "");
        var indicator = MakeUI("Drag Indicator", canvas, 0, 0, 40, 40);
        indicator.Add<Image>(i => { i.color = new Color(0.2f, 0.9f, 0.3f, 0.5f); i.raycastTarget = false; });
        // Two atoms are available, as the tutorial's first line expects, and dragging spawns the
        // blueprint rather than the uranium prefab. The drag indicator belongs to the canvas, and
        // with raycastTarget off, UI raycasts pass through it.
        var source = slot.Add<UIDragSource>(d => { d.availableAmount = 2; d.dragManager = inventory; d.objectToSpawn = blueprint; d.countText = count; d.dragIndicator = indicator.Rect(); d.placeholder = placeholder.Rect(); });
        Text(planning, "Time Label", 330, 105, "Time");
        var time = MakeUI("Time Slider", planning, 330, 80, 300, 30).Add<Slider>();
        Text(planning, "Moderator Label", 330, 55, "Moderator");
        var moderatorShare = MakeUI("Moderator Slider", planning, 330, 30, 300, 30).Add<Slider>();
        time.onValueChanged.AddListener(inventory.TimeChanged);
        moderatorShare.onValueChanged.AddListener(inventory.ModeratorChanged);
        // Run Start shares the Run button's position and Run End lies 220 pixels to its left; they
        // are the two positions the inventory receives for the button.
        var runStart = MakeUI("Run Start", planning, 1400, 60);
        var runEnd = MakeUI("Run End", planning, 1180, 60);
        var run = Button(planning, "Run", 1400, 60);
        run.onClick.AddListener(gameManager.StartGame);
        var ready = MakeUI("Ready", planning, 1180, 110, 200, 20);
        ready.Image(new Color(0.2f, 1f, 0.2f));
        ready.SetActive(false);
        inventory.timeSlider = time; inventory.moderatorSlider = moderatorShare; inventory.runButton = run.gameObject.Rect();
        inventory.buttonStartPos = runStart.Rect(); inventory.buttonEndPos = runEnd.Rect(); inventory.readyIndicator = ready; inventory.uiDragSourceUran = source;

        // The tutorial: a line of text over six checks, each line done when all its conditions hold.
        var tutorial = Make("Tutorial").Add<TutorialSequence>(t => t.typeoutSpeed = 0.02f);
        tutorial.tutorialText = Text(canvas, "Tutorial Text", 400, 690, "");
        var checks = MakeUI("Tutorial Checks", canvas, 0, 0);
        // Six check rows stacked 25 pixels apart, from y 650 down to 525, each with a check image
        // and an empty label.
        for (int i = 0; i < 6; i++)
        {
            var dot = MakeUI("Dot", checks.transform, 30, 650 - 25 * i);
            MakeUI("Check", dot.transform, 0, 0, 16, 16).Add<Image>(c => c.raycastTarget = false);
            Text(dot.transform, "Label", 90, 0, "");
        }
        tutorial.tutorialPanel = checks.Rect();
        // The third line is the only one with two conditions, WASD and Zoom.
        tutorial.tutorialLines = new List<TutorialLine>
        {
            Line("Drag both uranium atoms from the slot onto the board.", ("PlaceUran", "Place all uranium")),
            Line("Drag a blueprint's handle to aim its split.", ("UranRotate", "Rotate an atom")),
            Line("Move the view with WASD and zoom with the wheel.", ("WASD", "Move with WASD"), ("Zoom", "Zoom in")),
            Line("Press Run, then hold the neutron and steer it into an atom.", ("ExplodeUran", "Split an atom")),
            Line("Right click to slow time down.", ("SlowDown", "Slow down time")),
            Line("Hold Space to pour water that stops neutrons.", ("Moderator", "Spawn water")),
        };
        // Each listener passes a condition name spelled exactly as in the lines above.
        inventory.onNoUrans.AddListener(() => tutorial.SetConditionOnCurrentLineTrue("PlaceUran"));
        moderator.onSpawn.AddListener(() => tutorial.SetConditionOnCurrentLineTrue("Moderator"));
        // The drag manager goes on the camera's object and receives the background; its zoom
        // limits of 3 and 7 bracket the camera's starting size of 5.
        var drag = camera.gameObject.Add<CameraDragManager>(d => { d.cameraBackground = background.transform; d.minSize = 3; d.maxSize = 7; });
        drag.onWASDUsed.AddListener(() => tutorial.SetConditionOnCurrentLineTrue("WASD"));
        drag.onZoomUsed.AddListener(() => tutorial.SetConditionOnCurrentLineTrue("Zoom"));

        // The assistant slides in from the right and types its texts, Return for the next.
        var assistantStart = MakeUI("Assistant Start", canvas, 1450, 620);
        var assistantEnd = MakeUI("Assistant End", canvas, 1100, 620);
        var assistant = MakeUI("Assistant", canvas, 1450, 620, 300, 150);
        assistant.Image(new Color(0.2f, 0.3f, 0.5f));
        var menu = assistant.Add<AssistantMenuController>(a => { a.startPos = assistantStart.Rect(); a.endPos = assistantEnd.Rect(); });
        var next = Text(assistant.transform, "Next Prompt", 0, -60, "Return: next").gameObject;
        // Both prompts share one spot. The close prompt stays inactive until the final text has
        // typed out, and its EnterCheck then calls Hide on the assistant.
        var enter = Text(assistant.transform, "Enter Prompt", 0, -60, "Return: close").gameObject;
        enter.Add<EnterCheck>().onEnter.AddListener(menu.Hide);
        enter.SetActive(false);
        assistant.Add<TypeOutText>(t =>
        {
            t.textToType = Text(assistant.transform, "Dialog", 0, 20, ""); t.typingSpeed = 0.02f; t.nextPrompt = next;
            t.dialogTexts = new List<string> { "Welcome to the reactor.", "Plan where the uranium goes, then split it all." };
            t.onFinalTypeout.AddListener(() => enter.SetActive(true));
        });

        // Pause, game over and win.
        var pausePanel = MakeUI("Pause Menu", canvas, 640, 360, 400, 400);
        pausePanel.Image(new Color(0, 0, 0, 0.7f));
        var pause = Make("Pause Menu Manager").Add<PauseMenuManager>(p => { p.pauseMenu = pausePanel; p.sceneMenu = "Menu"; });
        var pauseButtons = new List<(string, UnityAction)> { ("Resume", pause.ResumeGame), ("Reset", pause.ResetLevel), ("Menu", pause.GoBackToMenu), ("Quit", pause.QuitGame) };
        // The buttons run down the panel at y 120, 40, -40 and -120, each wired to the matching
        // PauseMenuManager method.
        for (int i = 0; i < pauseButtons.Count; i++) Button(pausePanel.transform, pauseButtons[i].Item1, 0, 120 - 80 * i).onClick.AddListener(pauseButtons[i].Item2);

        var gameOverScreen = MakeUI("Game Over", canvas, 640, 360, 1280, 720);
        gameOverScreen.Image(new Color(0.3f, 0, 0, 0.8f));
        Text(gameOverScreen.transform, "Title", 0, 100, "The unstable atom split.");
        var gameOver = Make("Game Over Manager").Add<GameOverManager>(g => g.gameOverScreen = gameOverScreen);
        Button(gameOverScreen.transform, "Restart", 0, -60).onClick.AddListener(gameOver.RestartGame);
        gameOverScreen.SetActive(false);

        var music = Make("Music").Add<AudioSource>();
        // The win music starts silent; the win panel's onStart crossfades the level music into it.
        var winMusic = Make("Win Music").Add<AudioSource>(a => a.volume = 0);
        var fade = Fade(canvas);
        var musicFade = music.gameObject.Add<AudioFadeController>(a => { a.fadeImage = fade; a.audioSource = music; });
        // The level's fader is set to go to the Menu scene, and the win panel's Continue button
        // triggers it.
        var fader = fade.gameObject.Add<FadeScreenContoller>(f => { f.black = fade; f.anim = fade.GetComponent<Animator>(); f.nextSceneName = "Menu"; });
        var win = MakeUI("Win", canvas, 640, 360, 600, 300);
        win.Image(new Color(0.1f, 0.4f, 0.1f, 0.9f));
        Text(win.transform, "Title", 0, 60, "Every atom is split.");
        win.Add<OnStart>().onStart.AddListener(() => musicFade.CrossfadeWith(winMusic));
        Button(win.transform, "Continue", 0, -60).onClick.AddListener(fader.OnButtonClick);
        win.SetActive(false);
        // The win and game-over screens are hidden above and are shown only through these two
        // GameManager events.
        gameManager.onWin.AddListener(() => win.SetActive(true));
        gameManager.onGameOver.AddListener(gameOver.ShowGameOverScreen);
    }

    /// <summary>
    /// Each line gets its own condition list and end event, and every condition its own
    /// UnityEvent&lt;bool&gt;, so a listener added to one never fires for another. A call with no
    /// conditions gives an empty list.
    /// </summary>
    static TutorialLine Line(string text, params (string name, string label)[] conditions)
    {
        var line = new TutorialLine { text = text, conditions = new List<TutorialCondition>(), onTutorialLineEnd = new UnityEvent() };
        foreach (var (name, label) in conditions)
            line.conditions.Add(new TutorialCondition { conditionName = name, conditionLabel = label, onCheckChange = new UnityEvent<bool>() });
        return line;
    }

    /// <summary>A neutron: a solid body to collide and a larger trigger to press on.</summary>
    static GameObject Neutron(float x, float y)
    {
        // The click trigger's radius of 0.6 is four times the solid 0.15, so the neutron can be
        // grabbed well outside its body.
        var g = Make("Neutron", null, x, y);
        g.Add<Rigidbody2D>();
        var solid = g.Add<CircleCollider2D>(c => c.radius = 0.15f);
        var click = g.Add<CircleCollider2D>(c => { c.radius = 0.6f; c.isTrigger = true; });
        g.Sprite(neutronColor);
        g.Add<NeutronController>(n =>
        {
            // The solid and click colliders made above are handed over separately, so the
            // controller holds each one by role.
            n.controlForce = 40; n.maxSpeed = 6; n.damping = 0.97f; n.neutronCollider = solid; n.clickCollider = click;
            n.uncontrolledColor = neutronColor; n.controlledColor = new Color(1f, 0.9f, 0.2f);
        });
        return g;
    }
}
