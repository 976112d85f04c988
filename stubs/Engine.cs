// A plain stand-in for the Unity engine's frame loop, not Unity: it builds the host's scenes and
// calls the scripts in the engine's order, with a plain physics step of boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float frameTime = 0.02f; // real seconds
    public static readonly List<GameObject> objects = new();
    public static bool quitRequested;
    internal static int sceneIndex, pendingScene;
    static Action[] scenes;
    static double time, fixedTime; // scaled game time, and what physics steps have not used
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> coroutines = new();
    internal static readonly HashSet<Object> destroyed = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    // The host's scenes by build index; scene 0 loads on the first frame.
    public static void Start(Action[] sceneBuilders) =>
        (scenes, pendingScene, quitRequested, Time.timeScale) = (sceneBuilders, 0, false, 1);

    public static T Find<T>() => objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();

    public static List<MonoBehaviour> Behaviours() =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    public static void Run(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / frameTime); i++) Frame();
    }

    public static void Frame()
    {
        if (pendingScene >= 0)
        {
            objects.Clear();
            coroutines.Clear();
            (sceneIndex, pendingScene) = (pendingScene, -1);
            scenes[sceneIndex]();
        }
        var starting = Behaviours().Where(b => !b.started).ToList();
        starting.ForEach(b => b.started = true);
        // Only Start is sent to new behaviours; Awake and OnEnable are never called here, unlike
        // Unity.
        Call(starting, "Start");
        time += frameTime * Time.timeScale;
        for (fixedTime += frameTime * Time.timeScale; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
        {
            Call(Behaviours(), "FixedUpdate");
            Step();
        }
        Call(Behaviours(), "Update");
        foreach (var c in coroutines.Where(c => c.resumeAt <= time).ToList())
        {
            coroutines.Remove(c);
            if (objects.Contains(c.owner.gameObject)) Resume(c.owner, c.routine);
        }
        Call(Behaviours(), "LateUpdate");
        // Only destroyed GameObjects leave the scene; destroying a component takes nothing away,
        // unlike Unity.
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        Input.down.Clear();
        Input.up.Clear();
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
    }

    static void Call(IEnumerable<MonoBehaviour> behaviours, string method, params object[] args)
    {
        foreach (var behaviour in behaviours)
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, args);
    }

    // Moves the dynamic bodies, then tells both objects of each pair of boxes, one with a body, that
    // begins to overlap.
    static void Step()
    {
        var live = objects.Where(o => o.activeSelf).ToList();
        var dt = Time.fixedDeltaTime;
        // Kinematic bodies are not moved at all, unlike Unity, where a kinematic body still moves
        // by its velocity.
        foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic))
        {
            body.velocity.x += body.force.x * dt;
            body.velocity.y += (body.force.y - 9.81f * body.gravityScale) * dt;
            body.force = default;
            if (body.constraints == RigidbodyConstraints2D.FreezePosition) body.velocity = default;
            body.transform.position.x += body.velocity.x * dt;
            body.transform.position.y += body.velocity.y * dt;
        }
        var boxes = live.Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (var i = 0; i < boxes.Count; i++)
            foreach (var b in boxes.Skip(i + 1))
                if ((boxes[i].GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null && Overlap(boxes[i], b))
                    now.Add((boxes[i], b));
        foreach (var (a, b) in now.Except(touching))
        {
            Call(a.gameObject.components.OfType<MonoBehaviour>(), "OnTriggerEnter2D", b);
            Call(b.gameObject.components.OfType<MonoBehaviour>(), "OnTriggerEnter2D", a);
        }
        touching = now;
    }

    static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
        Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x &&
        Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;
}
