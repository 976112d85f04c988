// A plain stand-in for the Unity engine, not Unity: its names, with the members that the scripts call
// and what the host (example/) needs.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

public class Object
{
    public string name;

    public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
}

public class GameObject : Object
{
    public string tag;
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    public bool activeSelf { get; private set; } = true;

    // A new object joins the scene that is being built.
    public GameObject(string name)
    {
        (this.name, transform) = (name, AddComponent<Transform>());
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// Only sets the flag; OnEnable and OnDisable are never sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

// Objects are never rotated here.
public class Transform : Component
{
    public Vector3 position;
    public Vector3 up => new(0, 1, 0);
    public Vector3 right => new(1, 0, 0);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    /// <summary>
    /// Leaves out z, unlike Unity's Vector3, which prints all three parts.
    /// </summary>
    public override string ToString() => $"({x:0.00}, {y:0.00})";
}

public enum ForceMode2D { Force }

public enum RigidbodyConstraints2D { None, FreezePosition = 3 }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1; // the mass is 1
    public bool isKinematic;
    public RigidbodyConstraints2D constraints;
    internal Vector2 force;

    public void AddForce(Vector2 force, ForceMode2D mode) { this.force.x += force.x; this.force.y += force.y; }
}

public class Collider2D : Component { }

public class BoxCollider2D : Collider2D
{
    public Vector2 size;
}

public class Animator : Component
{
    public readonly Dictionary<string, bool> bools = new();

    /// <summary>
    /// Any name is stored, unlike Unity, which only sets parameters that the animator controller
    /// defines.
    /// </summary>
    public void SetBool(string name, bool value) => bools[name] = value;
}

public class AudioSource : Component
{
    public float volume = 1;
    public bool isPlaying { get; private set; }

    /// <summary>
    /// isPlaying stays true until Stop, unlike Unity, where it turns false once the clip has played
    /// out.
    /// </summary>
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

// Kept in memory; the host loads and saves them in a file, to last from run to run.
public static class PlayerPrefs
{
    public static readonly Dictionary<string, object> values = new();

    public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key) is int v ? v : defaultValue;
    public static void SetInt(string key, int value) => values[key] = value;
    public static string GetString(string key, string defaultValue) => values.GetValueOrDefault(key) as string ?? defaultValue;
    public static void SetString(string key, string value) => values[key] = value;
    public static void Save(string path) => File.WriteAllText(path, JsonSerializer.Serialize(values));

    public static void Load(string path)
    {
        values.Clear();
        if (File.Exists(path))
            foreach (var (key, v) in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                values[key] = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : v.GetString();
    }
}

public static class Time
{
    public static float timeScale = 1, fixedDeltaTime = 0.02f;
}

public class WaitForSeconds
{
    public readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public enum KeyCode { Escape }

// The host adds the next frame's input; the frame loop clears it at the frame's end.
public static class Input
{
    public static readonly HashSet<object> down = new(), up = new();

    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
}

public static class Application
{
    public static void Quit() => Engine.quitRequested = true;
}
