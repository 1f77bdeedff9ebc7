// Stands in for the Unity engine: time, input and the frame loop. Host is not the engine's own API: the
// example and the tests use it to run frames, hold and let go of keys, and read what was reported.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second, unlike Unity, where deltaTime is the measured length of
        /// the last frame; Time.time is thus frame / 60, reaching 1 after 60 frames.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        public static float time => Host.frame * deltaTime;
    }

    /// <summary>
    /// Only the eight keys the scripts read; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Space, R, H, G }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public class WaitForEndOfFrame { }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public bool done, endOfFrame;
        public int frame;
    }

    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static HashSet<GameObject> doomed = new HashSet<GameObject>();
        public static int frame;
        // Script errors and played sounds, in order.
        public static List<string> errors = new List<string>(), sounds = new List<string>();

        // Empties the scene for a new level.
        public static void Clear()
        {
            scene.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); errors.Clear(); sounds.Clear();
            Input.held.Clear(); Input.before.Clear();
            frame = 0;
        }

        // Takes an object that was built in code out of the scene, to be instantiated as a prefab.
        public static void Prefab(GameObject go) => scene.RemoveAll(g => go.Tree().Contains(g));

        public static void Hold(KeyCode key) => Input.held.Add(key);
        public static void Release(KeyCode key) => Input.held.Remove(key);

        /// <summary>
        /// Unlike Unity's loop, a frame here calls no FixedUpdate or OnEnable and steps physics
        /// exactly once, between Start and Update.
        /// </summary>
        public static void Frame()
        {
            foreach (GameObject g in scene.ToArray()) AwakeAll(g);
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToArray())
            {
                b.started = true;
                Call(b, "Start");
            }
            Physics.Step();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToArray()) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(i);
                Call(i.owner, i.method);
            }
            Resume(false);
            foreach (MonoBehaviour b in Behaviours().ToArray()) Call(b, "LateUpdate");
            Resume(true);
            foreach (GameObject g in doomed)
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (GameObject d in g.Tree())
                {
                    scene.Remove(d);
                    routines.ForEach(r => r.done |= r.owner.gameObject == d);
                    invokes.RemoveAll(i => i.owner.gameObject == d);
                }
            }
            doomed.Clear();
            Input.before = new HashSet<KeyCode>(Input.held);
            frame++;
        }

        static IEnumerable<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled);

        // Awake, once, for each behaviour at or below go that is active in the scene.
        internal static void AwakeAll(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken && scene.Contains(b.gameObject)))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void Send(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, args);
        }

        // A script that throws is reported, and the frame goes on.
        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.Method(method);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(b, method, e.InnerException); }
        }

        static void Report(MonoBehaviour b, string method, Exception e)
        {
            string line = $"{b.GetType().Name}.{method} on {b.name}: {e.GetType().Name}: {e.Message}";
            Console.Error.WriteLine(line);
            errors.Add(line);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try { r.done |= !r.body.MoveNext(); }
            catch (Exception e) { Report(r.owner, r.body.GetType().Name, e); r.done = true; }
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.frame = frame;
        }

        // Coroutines after `yield return null` (from an earlier frame), or after WaitForEndOfFrame.
        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.done && r.endOfFrame == endOfFrame && (endOfFrame || r.frame < frame) && r.owner.gameObject.activeInHierarchy) Step(r);
            }
            routines.RemoveAll(r => r.done);
        }

        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, map);
            // Fields that referred inside the original now refer to the clone's parts.
            foreach (Component c in map.Values.OfType<Component>().ToArray())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
                        else if (v is Array a && a.GetType().GetElementType().IsValueType) f.SetValue(c, a.Clone());
                    }
                }
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            AwakeAll(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, layer = original.layer };
            g.SetActive(original.activeSelf);
            g.components.Clear();
            map[original] = g;
            foreach (Component c in original.components)
            {
                Component copy = (Component)c.Copy();
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                g.components.Add(copy);
                map[c] = copy;
            }
            g.transform = g.GetComponent<Transform>();
            g.transform.children = new List<Transform>();
            parent?.children.Add(g.transform);
            foreach (Transform child in original.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }
}
