// Stand-in for Unity's UnityEngine assembly: the members the game's scripts call. Nothing is drawn,
// rotation is about the vertical axis only and every collider is a sphere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class Object
{
    /// <summary>
    /// A component keeps its own name here, null unless set, while Unity's name on a component is
    /// its GameObject's name.
    /// </summary>
    public string name;

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
    {
        var copy = new GameObject(original.gameObject.name + "(Clone)");
        copy.SetActive(original.gameObject.activeSelf);
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        // Only the given component is copied, shallowly, onto a new object that has just a
        // Transform, while Unity clones the whole object with all its components and children.
        return copy.Add((T)original.MemberwiseClone());
    }

    /// <summary>
    /// Only a GameObject can be destroyed here, and a component throws on the cast, while Unity
    /// removes it. A flagged object also stops being found at once, rather than after the frame's
    /// updates.
    /// </summary>
    public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.Objects.Where(o => o.Live).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool destroyed, kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = Add(new Transform());
        Engine.Objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    internal bool Live => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.Live);
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T AddComponent<T>() where T : Component, new() => Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent;

    public Vector3 forward => new Vector3(MathF.Sin(rotation.Radians), 0f, MathF.Cos(rotation.Radians));
    public Vector3 right => new Vector3(MathF.Cos(rotation.Radians), 0f, -MathF.Sin(rotation.Radians));
    public void Rotate(float xAngle, float yAngle, float zAngle) => rotation.yaw += yAngle;
}

// Only the angle about the vertical axis, in degrees; positive turns right.
public struct Quaternion
{
    internal float yaw;
    internal float Radians => yaw * MathF.PI / 180f;
    public static Quaternion identity => default;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    /// <summary>
    /// A zero vector gives NaN here, while Unity returns the zero vector.
    /// </summary>
    public Vector3 normalized => this / magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
    {
        var cross = new Vector3(from.y * to.z - from.z * to.y, from.z * to.x - from.x * to.z, from.x * to.y - from.y * to.x);
        return MathF.Atan2(Dot(axis, cross), Dot(from, to)) * 180f / MathF.PI;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1f / d);
}

public struct Color
{
    public float r, g, b;

    public Color(float r, float g, float b) => (this.r, this.g, this.b) = (r, g, b);

    public static Color white => new Color(1f, 1f, 1f);
    public static Color red => new Color(1f, 0f, 0f);
}

public class Material : Object
{
    public Color color;
}

public static class Debug
{
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
    {
    }
}

public static class Time
{
    public static float timeScale = 1f;
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
}

public static class Random
{
    private static System.Random _random = new System.Random();

    public static void InitState(int seed) => _random = new System.Random(seed);
    public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
}

public class SphereCollider : Component
{
    public float radius = 0.5f;
}

public class Rigidbody : Component
{
}

public class Collision
{
    public GameObject gameObject { get; internal set; }
}

public static class Physics
{
    // Skips a sphere that holds the ray's start.
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1)
    {
        return Object.FindObjectsOfType<SphereCollider>().Any(collider =>
        {
            var toCentre = collider.transform.position - origin;
            float along = Vector3.Dot(toCentre, direction.normalized);
            float inside = collider.radius * collider.radius - Vector3.Dot(toCentre, toCentre) + along * along;
            return (layerMask & 1 << collider.gameObject.layer) != 0 && toCentre.magnitude > collider.radius
                && along > 0f && inside > 0f && along - MathF.Sqrt(inside) <= maxDistance;
        });
    }
}

public class ParticleSystem : Component
{
    private Color _startColor;

    public MainModule main => new MainModule { _system = this };

    public struct MainModule
    {
        internal ParticleSystem _system;

        public Color startColor { get => _system._startColor; set => _system._startColor = value; }
    }
}

public class Canvas : Behaviour
{
}

public class Camera : Behaviour
{
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class AudioListener : Behaviour
{
    public static float volume = 1f;
}

public static class GUI
{
    public static readonly List<string> Labels = new();

    /// <summary>
    /// Only the text is kept; position and style are ignored, while Unity draws the label.
    /// </summary>
    public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);
}

public struct Rect
{
    public Rect(float x, float y, float width, float height)
    {
    }
}

public class GUIStyle
{
    public GUIStyleState normal = new GUIStyleState();
    public int fontSize;
    public FontStyle fontStyle;
}

public class GUIStyleState
{
    public Color textColor;
}

public enum FontStyle
{
    Normal,
    Bold
}
