// Stand-in for the Unity engine's player loop, not the engine: it builds the scenes that the host
// registers, runs frames of a fixed 0.02 s and holds the keys that the host presses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new();
        public static HashSet<string> keys = new(), down = new();
        public static List<GameObject> objects = new();
        public static string scene;
        static int frame;
        internal static string pending;
        internal static List<GameObject> doomed = new();
        internal static List<(MonoBehaviour by, IEnumerator it, float at)> routines = new();

        public static float time => frame * 0.02f;

        public static IEnumerable<T> All<T>() => objects.SelectMany(g => g.components).OfType<T>();

        // Destroys the current scene's objects and builds the named one; Awake before any Start.
        public static void Load(string name)
        {
            foreach (var g in objects.ToList()) g.Kill();
            routines.Clear();
            pending = null;
            scene = name;
            scenes[name]();
            Awake(objects.ToList());
        }

        // Start, FixedUpdate, physics, Update, coroutines; then what was destroyed or loaded.
        public static void Frame()
        {
            frame++;
            foreach (var c in Live()) if (!c.started) { c.started = true; Send(c, "Start"); }
            foreach (var c in Live()) Send(c, "FixedUpdate");
            Physics2D.Step();
            foreach (var c in Live()) Send(c, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.by == null || !r.by.isActiveAndEnabled) routines.Remove(r);
                else if (r.at <= time) { routines.Remove(r); Run(r.by, r.it); }
            }
            foreach (var g in doomed) g.Kill();
            doomed.Clear();
            down.Clear();
            if (pending != null) Load(pending);
        }

        internal static void Awake(List<GameObject> made)
        {
            foreach (var c in made.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
                if (c.isActiveAndEnabled) Send(c, "Awake");
        }

        internal static void Run(MonoBehaviour by, IEnumerator it)
        {
            if (it.MoveNext()) routines.Add((by, it, time + ((it.Current as WaitForSeconds)?.seconds ?? 0) - 0.001f));
        }

        internal static void Send(Component c, string message, params object[] args) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(c => c.isActiveAndEnabled);
    }
}
