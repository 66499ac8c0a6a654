// Stand-in for the Unity engine, written from what the game's scripts, UIManager and the Player
// call: the frame loop that the host drives, input, time, and in place of a renderer a line for
// each change that a player would see or hear. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static Dictionary<Collider2D, List<Collider2D>> overlaps = new Dictionary<Collider2D, List<Collider2D>>();

        /// <summary>Game time of the current frame, in seconds.</summary>
        public static float time { get; private set; }

        /// <summary>Set by the host once its scene is loaded: from then on changes are printed.</summary>
        public static bool playing;

        public static IReadOnlyList<GameObject> Roots => roots;

        public static void Log(string text)
        {
            if (playing) Console.WriteLine($"{time:0.00} {text}");
        }

        public static void Press(KeyCode key) => Input.Press(key, true);

        public static void Release(KeyCode key) => Input.Press(key, false);

        /// <summary>
        /// One frame: Start for the scripts that have not started, then Update, in hierarchy order,
        /// then the trigger check, then the destroys that the frame asked for.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> scripts = ActiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started && Live(s)))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.started && Live(s))) Call(script, "Update");
            CheckTriggers();
            foreach (Object obj in doomed) Remove(obj);
            doomed.Clear();
            Input.EndFrame();
            time += deltaTime;
        }

        static bool Live(Behaviour script) => !script.Gone && script.enabled && script.gameObject.activeInHierarchy;

        /// <summary>Calls a script's message by name, private and inherited ones too; an error is printed and play goes on.</summary>
        public static void Call(Object target, string message, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                if (method == null) continue;
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Exception error = e.InnerException;
                    Log($"error: {error.GetType().Name}: {error.Message} {error.StackTrace?.Split('\n')[0].Trim()}");
                }
                return;
            }
        }

        /// <summary>The active objects of the scene, depth first in hierarchy order.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => roots.ToArray().SelectMany(Active);

        internal static IEnumerable<GameObject> Active(GameObject go)
        {
            if (!go.activeSelf) return Enumerable.Empty<GameObject>();
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(child => Active(child.gameObject)));
        }

        /// <summary>OnTriggerExit2D(other) on a trigger's scripts when another collider stops overlapping it.</summary>
        static void CheckTriggers()
        {
            List<Collider2D> colliders = ActiveObjects().SelectMany(go => go.components).OfType<Collider2D>().Where(Live).ToList();
            Dictionary<Collider2D, List<Collider2D>> before = overlaps;
            overlaps = new Dictionary<Collider2D, List<Collider2D>>();
            foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
            {
                List<Collider2D> now = colliders.Where(c => c != trigger && trigger.Overlaps(c)).ToList();
                overlaps[trigger] = now;
                if (!before.TryGetValue(trigger, out List<Collider2D> was)) continue;
                foreach (Collider2D other in was.Where(c => !c.Gone && !now.Contains(c)))
                    foreach (MonoBehaviour script in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Call(script, "OnTriggerExit2D", other);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!doomed.Contains(obj)) doomed.Add(obj);
        }

        /// <summary>The scripts destroy whole objects only: the object leaves the scene with its children.</summary>
        static void Remove(Object obj)
        {
            if (obj.Gone || !(obj is GameObject go)) return;
            if (go.InScene) Log(go.name + " destroyed");
            go.transform.Detach();
            foreach (GameObject part in All(go)) part.destroyed = true;
        }

        static IEnumerable<GameObject> All(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(child => All(child.gameObject)));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None, W, S, A, D, J, M, Space, Return
    }

    /// <summary>A key is down, or up, only in the frame of its press or release.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void Press(KeyCode key, bool pressed) => (pressed ? down : up).Add(key);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    /// <summary>Seeded, so that the same input gives the same run.</summary>
    public static class Random
    {
        static readonly System.Random random = new System.Random(1);

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log("log: " + message);
    }
}
