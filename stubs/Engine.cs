// A plain stand-in for the Unity engine's frame loop, not Unity itself: it loads the host's scenes by
// build index and calls the scripts' Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter2D and
// coroutines in the engine's order, with a plain 2D physics step of boxes and gravity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Real seconds a frame lasts.
        public const float frameTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quitRequested;
        internal static int sceneIndex, pendingScene = -1;
        static Action[] scenes;
        // Scaled game time, and the part of it that physics steps have not used yet.
        static double time, fixedTime;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> coroutines =
            new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // The host's scenes by build index; scene 0 loads on the first frame.
        public static void Start(params Action[] sceneBuilders)
        {
            scenes = sceneBuilders;
            pendingScene = 0;
            quitRequested = false;
            Time.timeScale = 1;
        }

        public static T Find<T>() where T : Component =>
            objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();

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
            var scaled = frameTime * Time.timeScale;
            time += scaled;
            fixedTime += scaled;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (var behaviour in Behaviours()) Call(behaviour, "FixedUpdate");
                Step();
            }
            foreach (var behaviour in Behaviours()) Call(behaviour, "Update");
            var liveObjects = Live();
            foreach (var coroutine in coroutines.ToList())
            {
                var live = liveObjects.Contains(coroutine.owner.gameObject);
                if (live && coroutine.resumeAt > time) continue;
                coroutines.Remove(coroutine);
                if (live) Resume(coroutine.owner, coroutine.routine);
            }
            foreach (var behaviour in Behaviours()) Call(behaviour, "LateUpdate");
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            Input.buttonsDown.Clear();
            Input.buttonsUp.Clear();
            Input.keysDown.Clear();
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
            destroyed.Clear();
            sceneIndex = pendingScene;
            pendingScene = -1;
            scenes[sceneIndex]();
        }

        static List<GameObject> Live() => objects.Where(o => o.activeSelf).ToList();

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Call(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);

        // Moves the dynamic bodies, then sends OnTriggerEnter2D to both objects of each pair of boxes,
        // one of them with a body, that has just begun to overlap.
        static void Step()
        {
            var dt = Time.fixedDeltaTime;
            foreach (var body in Live().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                if (!body.isKinematic && body.constraints != RigidbodyConstraints2D.FreezePosition)
                {
                    body.velocity.x += body.force.x / body.mass * dt;
                    body.velocity.y += (body.force.y / body.mass - 9.81f * body.gravityScale) * dt;
                    body.transform.position.x += body.velocity.x * dt;
                    body.transform.position.y += body.velocity.y * dt;
                }
                else if (!body.isKinematic) body.velocity = default;
                body.force = default;
            }
            var boxes = Live().Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (var i = 0; i < boxes.Count; i++)
                for (var j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if ((a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null && Overlap(a, b))
                        now.Add((a, b));
                }
            var entered = now.Except(touching).ToList();
            touching = now;
            foreach (var (a, b) in entered)
            {
                Trigger(a.gameObject, b);
                Trigger(b.gameObject, a);
            }
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
            Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < a.size.x + b.size.x &&
            Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < a.size.y + b.size.y;

        static void Trigger(GameObject target, Collider2D other)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, "OnTriggerEnter2D", other);
        }
    }
}
