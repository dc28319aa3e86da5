// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// cannot be had here: only the members that src/ calls, and Engine, the frame step that the example
// drives. No rendering, collisions or sound. Positions are world positions: a parent does not carry its
// children. Rotations turn about the z axis, the only one that 2D scripts use. The camera maps the
// screen plainly: 800 by 600 pixels, 100 pixels a unit, the screen's centre at the camera's position.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Destroys at once; a GameObject takes its components and children with it.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (Component component in gameObject.components)
                    Destroy(component);
                foreach (Transform child in gameObject.transform.children)
                    Destroy(child.gameObject);
                GameObject.live.Remove(gameObject);
            }
            obj.destroyed = true;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => this == other as Object;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            T found = default;
            for (Transform t = transform; t != null && found == null; t = t.parent)
                found = t.gameObject.GetComponent<T>();
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Calls the script's message method of that name, if it has one.</summary>
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        /// <summary>This object first, then its children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null)
                    found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        private Vector3 angles;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        /// <summary>Degrees, kept from 0 to 360 as the engine gives them.</summary>
        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        private static float Wrap(float degrees) => (degrees % 360 + 360) % 360;

        /// <summary>Moves along this object's own axes, turned by its rotation.</summary>
        public void Translate(Vector3 translation) =>
            position += Quaternion.AngleAxis(angles.z, new Vector3(0, 0, 1)) * translation;

        public void Rotate(Vector3 axis, float angle) => eulerAngles += axis * angle;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => Mathf.Sqrt(x * x + y * y);

        public Vector2 normalized
        {
            get
            {
                Vector2 copy = this;
                copy.Normalize();
                return copy;
            }
        }

        /// <summary>Makes the length 1; a vector too short to have a direction becomes zero.</summary>
        public void Normalize() => this = magnitude > 1e-5f ? this / magnitude : new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Quaternion
    {
        private Vector3 axis;
        private float w;

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * Mathf.PI / 360;
            float length = Mathf.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            return new Quaternion { axis = axis * ((float)Math.Sin(half) / length), w = (float)Math.Cos(half) };
        }

        /// <summary>Rotates v: v + 2w(q × v) + 2 q × (q × v).</summary>
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 t = Vector3.Cross(q.axis, v) * 2;
            return v + t * q.w + Vector3.Cross(q.axis, t);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Acos(float f) => (float)Math.Acos(f);
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { R, LeftControl, Escape }

    /// <summary>Holds what the caller sets: key names as the engine spells them, mouse buttons, cursor.</summary>
    public static class Input
    {
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly bool[] mouseButtons = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKey(string name) => keys.Contains(name);
        public static bool GetKey(KeyCode key) =>
            GetKey(key == KeyCode.LeftControl ? "left ctrl" : key.ToString().ToLowerInvariant());
        public static bool GetMouseButton(int button) => mouseButtons[button];
    }

    public class Camera : Component
    {
        /// <summary>The first live camera.</summary>
        public static Camera main =>
            GameObject.live.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public float nearClipPlane = 0.3f;

        public Vector3 ScreenToWorldPoint(Vector3 screen) =>
            transform.position + new Vector3((screen.x - 400) / 100, (screen.y - 300) / 100, screen.z);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float angularVelocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    /// <summary>A blank placeholder: a name and a size in units.</summary>
    public class Sprite : Object
    {
        internal Vector2 size;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            this.size = size;
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Bounds bounds => new Bounds { size = sprite.size };
    }

    public class Collision2D
    {
    }

    public class SerializeField : Attribute
    {
    }

    public static class Application
    {
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    /// <summary>The engine's frame loop, for the example; not part of the engine's scripting API.</summary>
    public static class Engine
    {
        /// <summary>
        /// One frame: Start once for new scripts, FixedUpdate, each body moved by its velocity, then
        /// Update and LateUpdate, on every live component; Time.time then moves on by deltaTime.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<Component> components = GameObject.live.SelectMany(o => o.components).ToList();
            List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
            List<MonoBehaviour> fresh = scripts.Where(s => !s.started).ToList();
            fresh.ForEach(s => s.started = true);
            Send(fresh, "Start");
            Send(scripts, "FixedUpdate");
            foreach (Rigidbody2D body in components.OfType<Rigidbody2D>().Where(b => !b.destroyed))
                body.position += body.velocity * deltaTime;
            Send(scripts, "Update");
            Send(scripts, "LateUpdate");
            Time.time += deltaTime;
        }

        private static void Send(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour script in scripts.Where(s => !s.destroyed))
                script.Send(message);
        }

        /// <summary>Destroys every object, as loading a scene does.</summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in GameObject.live.ToList())
                Object.Destroy(gameObject);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build index last asked for, -1 for none; the example loads it.</summary>
        public static int requested = -1;
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;
    }
}
