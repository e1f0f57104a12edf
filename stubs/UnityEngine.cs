// Stand-in for the Unity engine, which can't be had here: only the members that the scripts in src/
// call, and the host's side (scenes by name, the frame loop) that the start in example/ drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public class Transform { public Vector3 position; }

    public class GameObject
    {
        public string name, tag;
        public Transform transform = new();
        public bool activeSelf = true;
        internal List<MonoBehaviour> components = new();

        public GameObject(string name) { this.name = name; Engine.objects.Add(this); }
        public void SetActive(bool value) { activeSelf = value; }
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class MonoBehaviour
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.time + time, this, methodName));
    }

    // The one collider: a square of side 1 around its object's position.
    public class BoxCollider2D : MonoBehaviour { }

    public class Collision2D { public GameObject gameObject; }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static readonly float deltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode { Escape, F1, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Held(KeyCode.RightArrow) - Held(KeyCode.LeftArrow) : Held(KeyCode.UpArrow) - Held(KeyCode.DownArrow);
        static int Held(KeyCode key) => GetKey(key) ? 1 : 0;
    }

    // Kept as key=value lines in a plain file, so that they survive a restart.
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]) : new();
        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static float GetFloat(string key) => float.Parse(Read()[key]);
        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Cursor { public static bool visible = true; }

    public static class Application { public static void Quit() { Engine.quit = true; } }

    public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

    // The host's side: the scenes by name, the running scene's objects and the frame loop.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new();
        public static List<GameObject> objects = new();
        public static bool quit;
        internal static string pending;
        internal static KeyCode[] held = { };
        internal static List<(float due, MonoBehaviour target, string method)> invokes = new();
        static HashSet<(GameObject, GameObject)> touching = new();

        // Replaces the running scene with a new build of the named one, then sends Awake.
        public static void Load(string name)
        {
            objects.Clear();
            invokes.Clear();
            pending = null;
            scenes[name]();
            Send(Components(), "Awake");
        }

        // One frame with these keys held: Start, Update, collisions, the Invokes that are due, a scene load.
        public static void Frame(params KeyCode[] keys)
        {
            held = keys;
            Time.time += Time.deltaTime;
            var components = Components();
            var fresh = components.Where(c => c.gameObject.activeSelf && !c.started).ToList();
            fresh.ForEach(c => c.started = true);
            Send(fresh, "Start");
            Send(components.Where(c => c.gameObject.activeSelf), "Update");
            var bodies = objects.Where(o => o.activeSelf && o.GetComponent<BoxCollider2D>() != null).ToList();
            var now = bodies.SelectMany((a, i) => bodies.Skip(i + 1).Where(b => Touch(a, b)).Select(b => (a, b))).ToHashSet();
            foreach (var (a, b) in now.Except(touching))
            {
                Send(a.components, "OnCollisionEnter2D", new Collision2D { gameObject = b });
                Send(b.components, "OnCollisionEnter2D", new Collision2D { gameObject = a });
            }
            touching = now;
            foreach (var call in invokes.Where(call => call.due <= Time.time).ToList())
            {
                invokes.Remove(call);
                Send(new[] { call.target }, call.method);
            }
            if (pending != null)
            {
                Load(pending);
            }
        }

        static List<MonoBehaviour> Components() => objects.SelectMany(o => o.components).ToList();

        static bool Touch(GameObject a, GameObject b) => Math.Abs(a.transform.position.x - b.transform.position.x) < 1
            && Math.Abs(a.transform.position.y - b.transform.position.y) < 1;

        // Unity's messages are found by name, private or not.
        static void Send(IEnumerable<MonoBehaviour> targets, string message, params object[] args)
        {
            foreach (var target in targets.ToList())
            {
                target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public bool enabled = true;
    }

    // onClick is what the editor wires a button's click to.
    public class Button : MonoBehaviour { public Action onClick; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded at the end of the running frame, as in Unity.
        public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
    }
}
