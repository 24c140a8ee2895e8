// Stand-in for the Unity engine, not the engine: time, input, cursor, screen, application, the
// log, attributes, and the plain components (camera, renderers, colliders, audio, animator,
// canvas) with the members the scripts use. Nothing is drawn or heard; their state is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }

        internal static void Advance(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            deltaTime = frameTime * scale;
        }

        internal static void Reset()
        {
            scale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightShift = 303,
        LeftShift = 304,
    }

    public static class Input
    {
        // Mouse buttons share the key state, as Unity's Mouse0.. key codes do.
        internal const int Mouse0 = 323;

        private static readonly HashSet<int> held = new HashSet<int>();
        private static readonly HashSet<int> down = new HashSet<int>();
        private static readonly HashSet<int> up = new HashSet<int>();
        internal static readonly HashSet<int> toPress = new HashSet<int>();
        internal static readonly HashSet<int> toRelease = new HashSet<int>();
        internal static readonly HashSet<int> releaseAfterFrame = new HashSet<int>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool anyKey => held.Count > 0;

        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains((int)key);

        public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);

        public static bool GetKeyUp(KeyCode key) => up.Contains((int)key);

        public static bool GetMouseButtonDown(int button) => down.Contains(Mouse0 + button);

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (int key in toPress)
            {
                if (held.Add(key)) down.Add(key);
            }
            foreach (int key in toRelease)
            {
                if (held.Remove(key)) up.Add(key);
            }
            toPress.Clear();
            toRelease.Clear();
        }

        internal static void EndFrame()
        {
            toRelease.UnionWith(releaseAfterFrame);
            releaseAfterFrame.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            toPress.Clear();
            toRelease.Clear();
            releaseAfterFrame.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }

    public enum FullScreenMode
    {
        FullScreenWindow = 1
    }

    public struct RefreshRate
    {
        public uint numerator;
        public uint denominator;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;

        public static int height { get; internal set; } = 1080;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode, RefreshRate preferredRefreshRate)
        {
            // The new size applies at once, and the mode and refresh rate are dropped. Unity
            // switches resolution when the current frame ends.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());

        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Engine.Log("Warning: " + message);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Engine.Log("Error: " + message);

        public static void LogException(Exception exception) => Engine.Log("Exception: " + exception);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class Camera : Behaviour
    {
        // Unity's default orthographic size: half the screen height in world units.
        private const float OrthographicSize = 5f;

        /// <summary>
        /// Takes the first active, enabled camera found, with no tag checked. Unity's Camera.main
        /// wants the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Array.Find(Object.FindObjectsOfType<Camera>(), cam => cam.isActiveAndEnabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Every camera acts as orthographic at size 5 with its rotation ignored, unlike Unity,
            // which uses the camera's own projection. At 1920×1080 a pixel is 10/1080 ≈ 0.0093
            // units, so the top-right corner maps to about (c.x + 8.9, c.y + 5).
            float unitsPerPixel = 2f * OrthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unitsPerPixel, c.y + (position.y - Screen.height / 2f) * unitsPerPixel, c.z + position.z);
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// Always a zero-size box at the object's position, while Unity's renderer bounds enclose
        /// the drawn mesh or sprite.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public sealed class BoxCollider : Collider
    {
    }

    public sealed class MeshCollider : Collider
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            // Here isPlaying never turns false again, while in Unity it does once the clip ends or
            // the source stops.
            isPlaying = true;
        }

        public void Play(ulong delay) => Play();

        public void PlayOneShot(AudioClip clip) => Play();
    }

    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public bool pixelPerfect { get; set; }

        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
