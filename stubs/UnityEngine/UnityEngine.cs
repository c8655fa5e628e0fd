// A stand-in for the Unity engine, not Unity itself: it holds only the members that the game's scripts and its
// start call, written from those callers. Nothing is drawn and no sound device is used. Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        // False for null and, at once, for a destroyed object.
        public static implicit operator bool(Object o) => o != null && o.Alive;

        /// <summary>
        /// Marks the object at once, so it tests false right away; Unity delays destruction until
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o != null)
            {
                o.destroyed = true;
            }
        }

        // Puts a copy of a GameObject and its components, with their field values, into the scene.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here, while Unity also copies a component along with
            // its GameObject.
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name) { tag = source.tag };
            copy.components = source.components.Select(c => c.CopyTo(copy)).ToList();
            return copy as T;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        // A new object joins the scene now loaded; the start takes its prefabs out of Engine.objects.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g && g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool Alive => !destroyed && gameObject.Alive;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            // The copy is shallow, so a field that points at the original's own object still
            // points there; Unity points such references inside a copied object at the copy.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        // (0, 1, 0) turned by the rotation.
        public Vector3 up => new Vector3(2 * (rotation.x * rotation.y - rotation.w * rotation.z), 1 - 2 * (rotation.x * rotation.x + rotation.z * rotation.z), 2 * (rotation.y * rotation.z + rotation.w * rotation.x));

        /// <summary>
        /// Moves along the world axes and ignores rotation, while Unity's Translate without a Space
        /// moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z) => position = new Vector3(position.x + x, position.y + y, position.z + z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public static Vector3 operator -(Vector3 v) => new Vector3(-v.x, -v.y, -v.z);

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // Both bounds can come back.
        public static float Range(float min, float max) => min + random.Next(16777217) / 16777216f * (max - min);

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed for every frame, while Unity's deltaTime is the measured time of each frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode
    {
        Return,
        RightArrow,
        LeftArrow,
        A,
        D
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius;
    }

    public class Animator : Component
    {
        public float speed = 1;
        public string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine(gameObject.name + " plays " + clip.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}
