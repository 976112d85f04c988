// A plain stand-in for the Unity engine's frame loop, not Unity itself: it loads the host's scenes by
// build index and calls the scripts' Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter2D and
// coroutines in the engine's order, with a plain physics step of boxes under gravity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float frameTime = 0.02f; // real seconds
    public static readonly List<GameObject> objects = new List<GameObject>();
    public static bool quitRequested;
    internal static int sceneIndex, pendingScene;
    static Action[] scenes;
    // Scaled game time, and the part of it that physics steps have not used yet.
    static double time, fixedTime;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> coroutines = new();
    static readonly HashSet<GameObject> destroyed = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    // The host's scenes by build index; scene 0 loads on the first frame.
    public static void Start(params Action[] sceneBuilders)
    {
        (scenes, pendingScene, quitRequested, Time.timeScale) = (sceneBuilders, 0, false, 1);
    }

    public static T Find<T>() => objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();

    public static void Run(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / frameTime); i++) Frame();
    }

    public static void Frame()
    {
        if (pendingScene >= 0) Load();
        foreach (var behaviour in Behaviours().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        time += frameTime * Time.timeScale;
        fixedTime += frameTime * Time.timeScale;
        for (; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
        {
            Call(Behaviours(), "FixedUpdate");
            Step();
        }
        Call(Behaviours(), "Update");
        var live = Live();
        foreach (var c in coroutines.ToList().Where(c => c.resumeAt <= time || !live.Contains(c.owner.gameObject)))
        {
            coroutines.Remove(c);
            if (live.Contains(c.owner.gameObject)) Resume(c.owner, c.routine);
        }
        Call(Behaviours(), "LateUpdate");
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        Input.down.Clear();
        Input.up.Clear();
    }

    internal static void Destroy(GameObject gameObject) => destroyed.Add(gameObject);

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            coroutines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
    }

    static void Load()
    {
        objects.Clear();
        coroutines.Clear();
        touching.Clear();
        (sceneIndex, pendingScene) = (pendingScene, -1);
        scenes[sceneIndex]();
    }

    static List<GameObject> Live() => objects.Where(o => o.activeSelf).ToList();

    public static List<MonoBehaviour> Behaviours() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    static void Call(IEnumerable<MonoBehaviour> behaviours, string method, params object[] args)
    {
        foreach (var behaviour in behaviours)
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    static void Call(MonoBehaviour behaviour, string method) => Call(new[] { behaviour }, method);

    // Moves the dynamic bodies, then sends OnTriggerEnter2D to both objects of each pair of boxes,
    // one of them with a body, that has just begun to overlap.
    static void Step()
    {
        var dt = Time.fixedDeltaTime;
        foreach (var body in Live().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic))
        {
            body.velocity.x += body.force.x / body.mass * dt;
            body.velocity.y += (body.force.y / body.mass - 9.81f * body.gravityScale) * dt;
            body.force = default;
            if (body.constraints == RigidbodyConstraints2D.FreezePosition) body.velocity = default;
            body.transform.position.x += body.velocity.x * dt;
            body.transform.position.y += body.velocity.y * dt;
        }
        var boxes = Live().Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
        var now = new HashSet<(BoxCollider2D a, BoxCollider2D b)>();
        for (var i = 0; i < boxes.Count; i++)
            foreach (var b in boxes.Skip(i + 1))
                if ((boxes[i].GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null && Overlap(boxes[i], b))
                    now.Add((boxes[i], b));
        foreach (var (a, b) in now.Except(touching).ToList())
        {
            Call(a.gameObject.components.OfType<MonoBehaviour>().ToList(), "OnTriggerEnter2D", b);
            Call(b.gameObject.components.OfType<MonoBehaviour>().ToList(), "OnTriggerEnter2D", a);
        }
        touching = now;
    }

    static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
        Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x &&
        Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;
}
