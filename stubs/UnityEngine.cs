// Stand-in for Unity's UnityEngine and UnityEngine.SceneManagement: only the members that the
// scripts, the example and the tests call. It keeps the loaded scene's objects, runs frames as the
// Unity player does (Awake, Start, Update, trigger contacts) and draws nothing. The host's part is
// Player.Frame, Input.SetAxis and SetKeyDown, and SceneManager.Register.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum KeyCode { M }
    public enum TextAnchor { MiddleCenter }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Abs(float f) => Math.Abs(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// In Unity, Screen.width and height are read-only properties; this stub makes them writable
    /// fields, so the host has to set them itself.
    /// </summary>
    public static class Screen
    {
        public static int width, height;
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// In this stub, Quit only raises the flag; Unity's Application.Quit closes the player
        /// instead.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// In this stub, an axis that was never set reads as 0; Unity throws ArgumentException for
        /// an axis that is not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        // Host: an axis keeps its value until set again; a key is down for the next frame only.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetKeyDown(KeyCode key) => keysDown.Add(key);
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static T[] FindObjectsOfType<T>() where T : Object => SceneManager.objects.SelectMany(o => o.components.OfType<T>()).ToArray();

        // Clones the original's GameObject with its components' field values; the clone joins the
        // loaded scene.
        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject source = original.gameObject, clone = new GameObject(source.name) { tag = source.tag };
            clone.transform.position = source.transform.position;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies the references as they are, so a clone's fields still
                // point at the original's components; Unity's Instantiate redirects such
                // references to the clone's own components.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour b) b.started = false;
                clone.components.Add(copy);
            }
            clone.Send("Awake");
            return (T)clone.components[source.components.IndexOf(original)];
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public void Translate(Vector3 t) => position = new Vector3(position.x + t.x, position.y + t.y, position.z + t.z);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; } = new Transform();
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            SceneManager.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is TextMesh) AddComponent<Renderer>(); // Unity's TextMesh requires a Renderer
            (c as MonoBehaviour)?.Send("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Sends the message to each behaviour on this object that has the method.
        internal void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Send(message, args);
        }
        public static GameObject Find(string name) => SceneManager.objects.FirstOrDefault(o => o.name == name);
        /// <summary>
        /// In this stub, an unknown tag gives null; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => SceneManager.objects.FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Message methods are private, found by name as Unity finds them.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Collider2D : Component { }
    public class Material { }
    public class Font { public Material material; }
    public class Renderer : Component { public Material sharedMaterial; }

    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color32 color;
        public string text;
    }

    public class Camera : Component
    {
        /// <summary>
        /// This stub returns the first camera it finds; Unity's Camera.main returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        // Orthographic at the origin with size 5: world y runs from -5 to 5, x as the screen's aspect.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            const float size = 5;
            return new Vector3((p.x / Screen.width * 2 - 1) * size * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * size, p.z);
        }
    }

    public static class Player
    {
        static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

        // Host: one frame. Start for each behaviour not yet started, then Update for each, then the
        // trigger contacts. A scene loaded during the frame ends the frame's work on the old one.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<GameObject> scene = SceneManager.objects;
            for (int pass = 0; pass < 2; pass++)
                for (int i = 0; i < scene.Count && scene == SceneManager.objects; i++)
                    foreach (MonoBehaviour b in scene[i].components.OfType<MonoBehaviour>().ToList())
                    {
                        if (!b.started) { b.started = true; b.Send("Start"); }
                        if (pass == 1 && scene == SceneManager.objects) b.Send("Update");
                    }
            Input.keysDown.Clear();
            if (scene != SceneManager.objects) return;

            var touching = new HashSet<(GameObject, GameObject)>();
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Transform a = colliders[i].transform, b = colliders[j].transform;
                    // Contact here is the overlap of two boxes, each with its transform's position
                    // as centre and its localScale as size. Unity uses the colliders' own shapes
                    // and needs a Rigidbody2D and a trigger collider.
                    if (Math.Abs(a.position.x - b.position.x) >= (a.localScale.x + b.localScale.x) / 2
                        || Math.Abs(a.position.y - b.position.y) >= (a.localScale.y + b.localScale.y) / 2) continue;
                    var pair = (colliders[i].gameObject, colliders[j].gameObject);
                    touching.Add(pair);
                    if (contacts.Contains(pair)) continue;
                    pair.Item1.Send("OnTriggerEnter2D", colliders[j]);
                    pair.Item2.Send("OnTriggerEnter2D", colliders[i]);
                }
            contacts = touching;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // Host: what building a scene makes.
        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        public static void LoadScene(string sceneName)
        {
            // This stub builds the new scene at once, inside the call; Unity's LoadScene completes
            // the load in the next frame.
            Action build = scenes[sceneName];
            objects = new List<GameObject>();
            build();
        }
    }
}
