// Plain stand-in for the Unity engine, not Unity itself: time, input, camera, physics, rendering and logging.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, Return, Escape, A, D, S, W, LeftArrow, RightArrow, UpArrow, DownArrow }

    /// <summary>Reads the state the host set for this frame; presses and releases last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<int> buttons = new(), buttonsDown = new(), buttonsUp = new();
        static readonly HashSet<KeyCode> keys = new(), keysDown = new(), keysUp = new();
        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        /// <summary>
        /// Unity smooths keyboard axes and reads configured axis names; this stub returns -1, 0 or
        /// 1 straight from the keys held, and any name but Horizontal reads the vertical keys.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);

        static float Axis(KeyCode key, KeyCode other) => keys.Contains(key) || keys.Contains(other) ? 1 : 0;

        // The host's side.
        public static void MoveMouse(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void Press(int button) { if (buttons.Add(button)) buttonsDown.Add(button); }
        public static void Release(int button) { if (buttons.Remove(button)) buttonsUp.Add(button); }
        public static void Hold(KeyCode key) { if (keys.Add(key)) keysDown.Add(key); }
        public static void Free(KeyCode key) { if (keys.Remove(key)) keysUp.Add(key); }
        public static void Scroll(float notches) => mouseScrollDelta = new Vector2(0, notches);

        internal static void EndFrame()
        {
            buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear(); keysUp.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            buttons.Clear(); keys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>An orthographic camera on a 1280 x 720 screen.</summary>
    public class Camera : Behaviour
    {
        public const float width = 1280, height = 720;
        public float orthographicSize = 5;
        public float aspect => width / height;
        /// <summary>
        /// Unity's main is the first enabled camera tagged MainCamera; this stub takes the first
        /// Camera component on any object from Player.All, with no tag.
        /// </summary>
        public static Camera main => Player.All().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            float k = 2 * orthographicSize / height;
            return new Vector3(c.x + (position.x - width / 2) * k, c.y + (position.y - height / 2) * k, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = transform.position;
            float k = 2 * orthographicSize / height;
            return new Vector3((position.x - c.x) / k + width / 2, (position.y - c.y) / k + height / 2, position.z - c.z);
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Unity closes the player here; this stub only raises a flag, which the host's loop
        /// checks.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) => Console.WriteLine($"gizmo wire cube at {center} size {size}");
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Player.fixedStep : 1);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override bool OverlapPoint(Vector2 point) => Vector2.Distance(transform.position, point) <= radius;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject;
        public Vector2 relativeVelocity;
    }

    /// <summary>A blank placeholder: the sprite is its colour.</summary>
    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetPositions(Vector3[] positions) => positions.Take(points.Length).ToArray().CopyTo(points, 0);
        public Vector3 GetPosition(int index) => points[index];
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
    }

    /// <summary>SetBool starts the clip that the scene gave for that parameter; a clip poses its 0..1 progress.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, (float length, Action<float> pose)> clips = new();
        string playing;
        float clipTime;

        public void SetBool(string name, bool value)
        {
            if (!value || !clips.ContainsKey(name)) return;
            playing = name;
            clipTime = 0;
        }

        void Update()
        {
            if (playing == null) return;
            var (length, pose) = clips[playing];
            clipTime += Time.deltaTime;
            pose(Mathf.Min(clipTime / length, 1));
            if (clipTime >= length) playing = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public GameObject[] GetRootGameObjects() => Player.roots.Where(g => !g.destroyed).ToArray();
    }

    /// <summary>Scenes are registered in build order by the host; a load happens at the end of the frame.</summary>
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new();
        static Scene active;
        internal static int pending = -1;

        public static void AddToBuild(string name, Action build) => scenes.Add((name, build));
        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName)
        {
            pending = scenes.FindIndex(s => s.name == sceneName);
            if (pending < 0) Debug.LogError($"Scene '{sceneName}' is not in the build");
        }

        internal static void EndFrame()
        {
            if (pending < 0 || pending >= scenes.Count) return;
            active = new Scene { name = scenes[pending].name, buildIndex = pending };
            var build = scenes[pending].build;
            pending = -1;
            Player.Load(build);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tile
    {
        public enum ColliderType { None, Sprite }
    }

    /// <summary>Cells of one unit from the tilemap's position.</summary>
    public class Tilemap : Behaviour
    {
        public Color color = Color.white;
        internal readonly Dictionary<Vector3Int, Tile.ColliderType> colliders = new();

        public Vector3Int WorldToCell(Vector3 position)
        {
            var p = position - transform.position;
            return new Vector3Int((int)Mathf.Floor(p.x), (int)Mathf.Floor(p.y), 0);
        }

        public Tile.ColliderType GetColliderType(Vector3Int position) => colliders.GetValueOrDefault(position);
        public void SetColliderType(Vector3Int position, Tile.ColliderType colliderType) => colliders[position] = colliderType;
        public IEnumerable<Vector3Int> cells => colliders.Keys;
    }

    public class TilemapCollider2D : Behaviour { }
}
