/*
 * Stand-in of the Unity engine for running the game's scripts outside it: the player loop, which
 * is the host's. It holds the scene builders by build index, wakes and starts behaviours, moves
 * rigidbodies, runs Update and coroutines and switches scenes. There are no collisions: the host
 * sends the physics callbacks with SendMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double clock;
        internal static int frame;
        internal static int? sceneToLoad;
        private static bool loading;
        private static Action[] scenes = new Action[0];

        // Set by Application.Quit.
        public static bool QuitCalled { get; internal set; }

        public static IEnumerable<GameObject> Objects => objects;

        // Starts the player afresh with these scene builders as the build settings, on scene 0.
        public static void Boot(params Action[] builders)
        {
            scenes = builders;
            Time.timeScale = 1f;
            QuitCalled = false;
            LoadScene(0);
        }

        // One frame of the given length in unscaled seconds.
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            clock += Time.deltaTime;
            StartBehaviours();
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
            {
                body.transform.position += new Vector3(body.velocity.x, body.velocity.y) * Time.deltaTime;
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.started).ToList())
            {
                if (behaviour.gameObject.activeInHierarchy && objects.Contains(behaviour.gameObject))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && coroutine.Ready())
                {
                    coroutine.Resume();
                }
            }
            if (sceneToLoad is int index)
            {
                LoadScene(index);
            }
        }

        private static void LoadScene(int index)
        {
            sceneToLoad = null;
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null).ToList())
            {
                Object.Destroy(gameObject);
            }
            objects.Clear();
            coroutines.Clear();
            loading = true;
            scenes[index]();
            loading = false;
            foreach (GameObject gameObject in objects.ToList())
            {
                Wake(gameObject);
            }
            // The player sees a new scene only once its behaviours have started.
            StartBehaviours();
        }

        private static void StartBehaviours()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        // The components of that type on objects active in hierarchy, in the order the objects were made.
        internal static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        // Awake for each behaviour of the object and its children once they are active in hierarchy.
        internal static void Wake(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (GameObject child in gameObject.Children().ToList())
            {
                Wake(child);
            }
        }

        // Calls a lifecycle or message method by name, private ones too; an exception is reported, as
        // the engine logs it, and the frame goes on.
        internal static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Console.Error.WriteLine(e);
        }
    }
}
