// Stand-in for the Unity engine's host side, static: objects, frames, coroutines, contacts, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static readonly List<GameObject> Objects = new();
    public static readonly Dictionary<string, Action> Scenes = new();
    private static readonly List<Routine> _routines = new();
    private static HashSet<(GameObject, GameObject)> _touching = new();

    public static void Reset()
    {
        Objects.Clear();
        _routines.Clear();
        Time.timeScale = 1f;
        AudioListener.volume = 1f;
    }

    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime * Time.timeScale;
        Time.time += Time.deltaTime;
        GUI.Labels.Clear();
        foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            // Awake runs here only once the behaviour is enabled, just before Start in the same
            // frame, while Unity calls Awake when the object first becomes active even if the
            // script is disabled.
            if (!behaviour.started && behaviour.enabled)
            {
                behaviour.started = true;
                Send(behaviour, "Awake");
                Send(behaviour, "Start");
            }

            Send(behaviour, "Update");
            // OnGUI is sent once per frame here, while Unity may call it several times a frame,
            // once per GUI event.
            Send(behaviour, "OnGUI");
        }

        _routines.RemoveAll(routine => !routine.owner.gameObject.Live);
        foreach (var routine in _routines.ToArray())
        {
            if (Time.time >= routine.wake)
            {
                Resume(routine);
            }
        }

        Contacts();
        Objects.RemoveAll(o => o.destroyed);
    }

    // Sets a [SerializeField] field as the scene file would.
    public static T Set<T>(this T target, string field, object value)
    {
        var type = target.GetType();
        (type.GetField(field, Members) ?? type.GetField($"<{field}>k__BackingField", Members)).SetValue(target, value);
        return target;
    }

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        var routine = new Routine { owner = owner, steps = steps };
        _routines.Add(routine);
        Resume(routine);
    }

    private static void Resume(Routine routine)
    {
        if (routine.steps.MoveNext())
        {
            routine.wake = Time.time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0f);
        }
        else
        {
            _routines.Remove(routine);
        }
    }

    // A collider that begins to touch one on a Rigidbody object sends OnCollisionEnter to both.
    private static void Contacts()
    {
        var colliders = Object.FindObjectsOfType<SphereCollider>();
        var touching = new HashSet<(GameObject, GameObject)>();
        foreach (var a in colliders.Where(c => c.gameObject.GetComponent<Rigidbody>() != null))
        {
            foreach (var b in colliders)
            {
                var pair = (a.gameObject, b.gameObject);
                if (a != b && Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                    && !touching.Contains((b.gameObject, a.gameObject)) && touching.Add(pair) && !_touching.Contains(pair))
                {
                    Collide(a.gameObject, b.gameObject);
                    Collide(b.gameObject, a.gameObject);
                }
            }
        }

        _touching = touching;
    }

    private static void Collide(GameObject self, GameObject other)
    {
        foreach (var behaviour in self.components.OfType<MonoBehaviour>().ToArray())
        {
            Send(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
        }
    }

    private static void Send(MonoBehaviour behaviour, string message, params object[] args)
    {
        if (behaviour.enabled && behaviour.gameObject.Live)
        {
            behaviour.GetType().GetMethod(message, Members)?.Invoke(behaviour, args);
        }
    }

    private class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public float wake;
    }
}
