// Stand-in for the Unity engine: the frame loop. Stand-in-only API for the host and the tests:
// Step runs one frame, Reset empties the world, MakePrefab keeps a template out of the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly HashSet<GameObject> s_Prefabs = new HashSet<GameObject>();

        internal static void Register(GameObject gameObject) { s_Objects.Add(gameObject); }
        internal static void Register(MonoBehaviour behaviour) { s_Behaviours.Add(behaviour); }
        internal static void QueueDestroy(Object obj) { s_DestroyQueue.Add(obj); }

        /// <summary>Every live game object, in creation order.</summary>
        public static GameObject[] Objects { get { return s_Objects.FindAll(o => !s_Prefabs.Contains(o)).ToArray(); } }

        /// <summary>The template behaves like a prefab asset: none of its behaviours are updated.</summary>
        public static void MakePrefab(GameObject template) { s_Prefabs.Add(template); }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) { m.Invoke(behaviour, null); return; }
            }
        }

        /// <summary>One frame: Start before a behaviour's first Update, then Update, in creation order; then destroys.</summary>
        public static void Step()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.enabled || !b.m_Awoken || !b.gameObject.activeInHierarchy || s_Prefabs.Contains(b.gameObject)) continue;
                if (!b.m_Started) { b.m_Started = true; Call(b, "Start"); }
                if (!b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            foreach (Object o in s_DestroyQueue.ToArray()) DestroyNow(o);
            s_DestroyQueue.Clear();
            Time.time += Time.deltaTime;
            Input.EndFrame();
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            obj.m_Destroyed = true;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.Children()) DestroyNow(child.gameObject);
                foreach (Component c in g.m_Components.ToArray()) DestroyNow(c);
                g.transform.Detach();
                s_Objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.m_Components.Remove(c);
                if (c is MonoBehaviour b) s_Behaviours.Remove(b);
            }
        }

        /// <summary>Destroys every object and empties the clock, the input and the loaded assets (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject o in s_Objects.ToArray()) DestroyNow(o);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_Prefabs.Clear();
            Time.time = 0f;
            Input.Reset();
            Resources.Clear();
            Application.QuitRequested = false;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
        public static float time { get; internal set; }
    }
}
