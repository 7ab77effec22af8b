// Stand-in for the Unity engine: only what the scripts in src/ call, and the frame step (Engine.Step).
using System;
using System.Collections.Generic;
using System.Linq;
using static System.Reflection.BindingFlags;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<(float at, MonoBehaviour script, string name)> invokes = new();

    internal static void Call(object o, string name, params object[] args) =>
        o.GetType().GetMethod(name, Public | NonPublic | Instance)?.Invoke(o, args);

    public static void Reset() { Input.held.Clear(); Input.vertical = 0; Application.quit = false; }

    // One frame: a pending scene load, Start, FixedUpdate, bodies moved, Update, then due Invokes.
    public static void Step()
    {
        // deltaTime is a fixed 0.02 s unless set, and each frame runs exactly one FixedUpdate,
        // where Unity's deltaTime in Update varies and a frame can have zero or several fixed
        // steps.
        float dt = Time.deltaTime;
        if (SceneManager.next != null)
        {
            SceneManager.active = SceneManager.next; SceneManager.next = null;
            objects.Clear(); invokes.Clear();
            SceneManager.builder?.Invoke(SceneManager.active);
        }
        Time.time += dt;
        Input.vertical += Math.Clamp((Input.GetKey(KeyCode.UpArrow) ? 1 : 0) - Input.vertical, -3 * dt, 3 * dt);
        var scripts = objects.Where(g => g.activeSelf).SelectMany(g => g.parts.OfType<MonoBehaviour>()).ToList();
        foreach (var s in scripts.Where(s => !s.started)) { s.started = true; Call(s, "Start"); }
        foreach (var s in scripts) Call(s, "FixedUpdate");
        foreach (var g in objects)
        {
            // Rigidbody2D bodies never fall here, unlike Unity, whose default gravity scale of 1
            // pulls them down.
            var rb2 = g.GetComponent<Rigidbody2D>();
            if (rb2 != null) g.transform.position += new Vector3(rb2.velocity.x, rb2.velocity.y, 0) * dt;
            var rb = g.GetComponent<Rigidbody>();
            if (rb == null) continue;
            // useGravity starts false here but true in Unity; no collisions are detected and
            // angularVelocity never turns a body.
            if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
            g.transform.position += rb.velocity * dt;
        }
        foreach (var s in scripts) Call(s, "Update");
        foreach (var i in invokes.Where(i => i.at <= Time.time).ToList()) { invokes.Remove(i); Call(i.script, i.name); }
        Input.up.Clear();
    }
}

public class GameObject
{
    public string name;
    public bool activeSelf = true;
    public readonly Transform transform;
    internal List<Component> parts = new();

    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
    public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; parts.Add(c); return c; }
    public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// A message no component answers is dropped silently here; Unity by default logs an error for
    /// it.
    /// </summary>
    public void SendMessage(string methodName, object value) { foreach (var c in parts) Engine.Call(c, methodName, value); }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.time + time, this, methodName));
    public static void print(object message) => Console.WriteLine(message);
}

public class Transform : Component
{
    public Vector3 position;
    public Transform parent;
    Vector3 euler;
    public Vector3 eulerAngles
    {
        get => new(Mathf.Repeat(euler.x, 360), Mathf.Repeat(euler.y, 360), Mathf.Repeat(euler.z, 360));
        set => euler = value;
    }
    public int childCount => Engine.objects.Count(g => g.transform.parent == this);
    public void Rotate(float xAngle, float yAngle, float zAngle) => euler += new Vector3(xAngle, yAngle, zAngle);
}

public class Rigidbody2D : Component { public Vector2 velocity; public Vector2 position => new(transform.position.x, transform.position.y); }

public class Rigidbody : Component { public Vector3 velocity, angularVelocity; public bool useGravity; }

/// <summary>
/// enabled starts false here, while Unity components start enabled.
/// </summary>
public class BoxCollider2D : Component { public bool enabled; }
public record Collision2D(Transform transform);
public record Collision(Transform transform);
public record AudioClip(string name);

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop;
    public List<(AudioClip clip, float volume)> played = new();
    public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add((clip, volumeScale));
    public void Play() => played.Add((clip, 1f));
}

public record struct Vector2(float x, float y)
{
    public static readonly Vector2 zero, up = new(0, 1);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public override string ToString() => $"({x:0.0}, {y:0.0})";
}

public record struct Vector3(float x, float y, float z)
{
    public static readonly Vector3 zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public static class Mathf
{
    public static float Repeat(float t, float length) => t - MathF.Floor(t / length) * length;
    // The short way round from a to b.
    public static float LerpAngle(float a, float b, float t)
    {
        float delta = Repeat(b - a, 360);
        if (delta > 180) delta -= 360;
        return a + delta * Math.Clamp(t, 0, 1);
    }
}

public static class Time { public static float deltaTime = 0.02f, time; }

public enum KeyCode { UpArrow, LeftArrow, RightArrow, Escape }

// The caller presses and releases keys between frames.
public static class Input
{
    internal static HashSet<KeyCode> held = new(), up = new();
    internal static float vertical;
    public static void Press(KeyCode key) => held.Add(key);
    public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    public static float GetAxis(string axisName) => vertical; // "Vertical", the only axis used
}

public static class Application { public static bool quit; public static void Quit() => quit = true; }
