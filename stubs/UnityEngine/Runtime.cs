// Stand-in for the Unity engine: 2D colliders, input device, screen, application, logging, gizmos,
// audio and particles. Stand-in-only: Input.SetMouse/SetTouches/PressKey feed the next frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>False while the collider is disabled or its object inactive.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            return enabled && gameObject.activeInHierarchy && Contains(transform.InverseTransformPoint(point));
        }

        internal virtual bool Contains(Vector2 local) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }

        internal override bool Contains(Vector2 p) { return Math.Abs(p.x) <= size.x / 2f && Math.Abs(p.y) <= size.y / 2f; }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];

        internal override bool Contains(Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        private static bool s_Held, s_Down, s_Up;
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        /// <summary>
        /// Only button 0 ever reads as pressed in this stub, unlike Unity, which also reports the
        /// right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        /// <summary>Mouse button 0 held or not at a screen pixel; a change is a down or up edge for one frame.</summary>
        public static void SetMouse(float x, float y, bool held)
        {
            s_Down = held && !s_Held;
            s_Up = !held && s_Held;
            s_Held = held;
            mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>Fingers on the screen for the next frame only.</summary>
        public static void SetTouches(params Touch[] fingers) { touches = fingers; }

        public static void PressKey(KeyCode key) { s_Keys.Add(key); }

        internal static void EndFrame()
        {
            s_Down = s_Up = false;
            s_Keys.Clear();
            touches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here and 1080 by 1920 unless set, unlike Unity, where width and height are
        /// read-only and give the real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform { WindowsEditor, LinuxPlayer }

    public static class Application
    {
        private static string s_PersistentDataPath;

        /// <summary>A per-user folder unless set; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Set by Quit; the host ends its run.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void Quit() { Console.WriteLine("Quit"); QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_StartTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        /// <summary>True while playing: looping, or until the clip's length has passed.</summary>
        public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length); } }

        public void Play() { m_Playing = true; m_StartTime = Time.time; }
        public void Stop() { m_Playing = false; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>Length of one burst, in seconds.</summary>
        public const float BurstDuration = 1f;
        private float m_StartTime = float.NegativeInfinity;

        public uint randomSeed { get; set; }
        public Color startColor { get; set; }
        /// <summary>
        /// A burst here always lasts BurstDuration, unlike Unity, where the main module's duration
        /// and the particles' lifetimes decide when the system stops.
        /// </summary>
        public bool isStopped { get { return Time.time - m_StartTime >= BurstDuration; } }

        internal void Play() { m_StartTime = Time.time; }
    }
}
