// Part of the stand-in for the Unity engine: a plain frame loop in place of the engine's, which the start drives.
// It is not a Unity class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The objects of the scene now loaded, and each scene's builder by name.
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        internal static string pendingScene;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<GameObject> started = new HashSet<GameObject>();

        // One fixed step with those keys held; objects made during it take part from the next one.
        public static void Frame(params KeyCode[] held)
        {
            keys = new HashSet<KeyCode>(held);
            Time.time += Time.deltaTime;
            List<GameObject> live = objects.ToList();
            List<GameObject> fresh = live.Where(started.Add).ToList();
            fresh.ForEach(g => Send(g, "Awake"));
            fresh.ForEach(g => Send(g, "Start"));
            live.ForEach(g => Send(g, "FixedUpdate"));
            Step(live);
            live.ForEach(g => Send(g, "Update"));
            EndFrame();
        }

        // Removes the destroyed objects, then loads the scene asked for, if any.
        public static void EndFrame()
        {
            objects.RemoveAll(g => !g);
            touching.RemoveWhere(pair => !pair.Item1 || !pair.Item2);
            if (pendingScene != null)
            {
                objects.Clear();
                touching.Clear();
                scene = pendingScene;
                pendingScene = null;
                scenes[scene]();
            }
            started.IntersectWith(objects);
        }

        // Moves each Rigidbody2D, then tells both sides of each contact that begins, once until they part.
        static void Step(List<GameObject> live)
        {
            foreach (Rigidbody2D body in live.Where(g => g).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                body.position = new Vector2(body.position.x + body.velocity.x * Time.deltaTime, body.position.y + body.velocity.y * Time.deltaTime);
            }
            List<CircleCollider2D> colliders = live.Where(g => g).SelectMany(g => g.GetComponents<CircleCollider2D>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
                    bool moving = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    if (!(a && b && moving && dx * dx + dy * dy < (a.radius + b.radius) * (a.radius + b.radius)))
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
        }

        // Calls the message on each script of a live object that has it; once begun, the object's other scripts
        // get it too, as a destroyed object stays until the end of the frame.
        static void Send(GameObject target, string message, params object[] args)
        {
            if (!target)
            {
                return;
            }
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
        }
    }
}
