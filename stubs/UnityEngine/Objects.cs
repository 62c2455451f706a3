// Stand-in for the Unity engine's objects and components (UnityEngine), not the engine itself:
// a scene is a list of GameObjects, messages are sent by reflection, and coroutines wait on Time.time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj != null && !obj.destroyed && !(obj is Component c && c.gameObject.destroyed);
        }

        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            obj.destroyed = true;
            if (obj is GameObject go)
                GameObject.scene.Remove(go);
        }
    }

    public class GameObject : Object
    {
        /// The current scene's objects; the host destroys them all on a level load.
        public static List<GameObject> scene = new List<GameObject>();
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return GetComponent(typeof(Transform)) as Transform; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c) && c);
        }

        public static GameObject Find(string name)
        {
            return scene.Find(go => go.name == name);
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                var method = c.GetType().GetMethod(methodName);
                if (method != null && c)
                    method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
        public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class MonoBehaviour : Component
    {
        static List<(float at, MonoBehaviour owner, IEnumerator routine)> waiting = new List<(float, MonoBehaviour, IEnumerator)>();

        /// Runs the routine to its first yield at once; a WaitForSeconds resumes it in ResumeDue.
        public void StartCoroutine(IEnumerator routine)
        {
            Resume(this, routine);
        }

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
                waiting.Add((Time.time + ((WaitForSeconds)routine.Current).seconds, owner, routine));
        }

        /// Called by the host each frame: resumes the coroutines whose wait is over.
        public static void ResumeDue()
        {
            foreach (var due in waiting.FindAll(w => w.at <= Time.time))
            {
                waiting.Remove(due);
                Resume(due.owner, due.routine);
            }
        }
    }

    /// Faces +Z with right +X.
    public class Transform : Component
    {
        public Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public Vector3 right { get { return new Vector3(1, 0, 0); } }
    }

    /// No physics: velocity and angularVelocity are what the host sets.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Light : Component
    {
    }

    public class AudioClip : Object
    {
    }

    /// Records each clip it is asked to play.
    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class Collision
    {
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
