/*
 * Stand-in of the Unity engine for running the game's scripts outside it: objects, components and
 * the scene graph. Only what the scripts call, plus what the host needs (marked as the host's).
 * Positions are world positions; moving a parent does not move its children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.activeSelf = original.activeSelf;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.parent = parent;
            // Only the components are copied, not child objects. Unity's Instantiate clones the
            // whole hierarchy under the original.
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copy.Attach(component.Copy());
            }
            Engine.Wake(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Here a GameObject is removed at once, and destroying anything else, such as a
            // component, does nothing. Unity removes a destroyed component, and it defers
            // destruction until after the current update loop.
            if (obj is GameObject gameObject && Engine.objects.Contains(gameObject))
            {
                foreach (GameObject child in gameObject.Children().ToList())
                {
                    Destroy(child);
                }
                Engine.objects.Remove(gameObject);
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
                {
                    behaviour.StopAllCoroutines();
                    Engine.Call(behaviour, "OnDestroy");
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active<T>().FirstOrDefault();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // The host's: the components in the order they were added.
        public IEnumerable<Component> Components => components;

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        // The host's.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            Engine.Wake(this);
            return component;
        }

        // The host's: active objects only.
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        // The host's: calls the method on each of its MonoBehaviours that has it.
        public void SendMessage(string method, object arg)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, method, arg);
            }
        }

        internal IEnumerable<GameObject> Children()
        {
            return Engine.objects.Where(o => o.transform.parent == transform);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            // MemberwiseClone is shallow, so a copy shares any array or list its fields refer to.
            // Unity gives a clone its own copies of serialized fields.
            return (Component)MemberwiseClone();
        }

        // Only the stand-in's components have a visible state for the host's screen.
        public override string ToString()
        {
            return "";
        }
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; }

        public Transform parent { get; set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(c => c.owner == this);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        private object wait;
        private double since;
        private int frame;

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds seconds:
                    return Engine.clock - since >= seconds.seconds;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return Engine.frame > frame;
            }
        }

        internal void Resume()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (more)
            {
                wait = routine.Current;
                since = Engine.clock;
                frame = Engine.frame;
            }
            else
            {
                Engine.coroutines.Remove(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
