// A stand-in for the Unity engine: the frame loop, coroutines, physics, scenes and prefab assets,
// with the few members that the host program in play/ uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        float waitLeft;
        Coroutine waitingFor, waitedOnBy;

        // once a frame: goes on when what it yielded is over
        internal void Step()
        {
            if (!owner.gameObject.inScene || !owner.gameObject.activeInHierarchy)
            {
                End();
            }
            else if ((waitingFor == null || waitingFor.done) && (waitLeft -= Time.deltaTime) <= 0)
            {
                Advance();
            }
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Host.LogException(e, owner.GetType().Name);
                more = false;
            }
            if (!more)
            {
                End();
                return;
            }
            waitLeft = routine.Current is WaitForSeconds wait ? wait.seconds : 0;
            waitingFor = routine.Current as Coroutine;
            if (waitingFor != null)
            {
                waitingFor.waitedOnBy = this;
            }
        }

        // a routine that waits on this one goes on at once
        void End()
        {
            done = true;
            Host.coroutines.Remove(this);
            if (waitedOnBy != null && !waitedOnBy.done)
            {
                waitedOnBy.Advance();
            }
        }
    }

    public static class Host
    {
        // the build list of scenes, each built in code
        public static Action[] Scenes;
        public static int Scene;
        public static bool QuitCalled;

        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal static readonly List<(string folder, GameObject asset)> resources = new List<(string, GameObject)>();
        internal static KeyCode[] keys = new KeyCode[0];
        internal static int? sceneToLoad;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // no scene, no assets, time running
        public static void Reset()
        {
            LoadScene(-1);
            resources.Clear();
            Time.timeScale = 1;
            QuitCalled = false;
        }

        public static void LoadScene(int index)
        {
            foreach (Component component in components)
            {
                component.gameObject.inScene = false;
            }
            components.Clear();
            coroutines.Clear();
            destroyed.Clear();
            touching.Clear();
            sceneToLoad = null;
            Scene = index;
            if (index >= 0)
            {
                Scenes[index]();
            }
        }

        // takes the object out of the scene as a prefab asset, stored under a Resources folder where one is given
        public static void MakeAsset(GameObject asset, string resourcesFolder = null)
        {
            Remove(asset);
            if (resourcesFolder != null)
            {
                resources.Add((resourcesFolder, asset));
            }
        }

        static void Remove(GameObject removed, bool destroy = false)
        {
            removed.inScene = false;
            components.RemoveAll(c => c.gameObject == removed);
            foreach (Transform child in removed.transform)
            {
                Remove(child.gameObject, destroy);
            }
            foreach (Object gone in removed.components.Append<Object>(removed))
            {
                gone.destroyed = destroy;
            }
        }

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
            {
                Frame();
            }
        }

        // one frame of 1/60 s, with the given keys pressed in it
        public static void Frame(params KeyCode[] pressed)
        {
            keys = pressed;
            Time.deltaTime = Time.timeScale / 60;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done)
                {
                    coroutine.Step();
                }
            }
            // Unity runs physics and collision messages in fixed steps before Update; this stub
            // runs them once a frame, after Update and the coroutines.
            Physics();
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                // Every frame calls OnDrawGizmos on each live behaviour, whereas Unity calls it
                // only when the editor draws its scene view.
                Call(behaviour, "OnDrawGizmos");
            }
            foreach (GameObject gameObject in destroyed)
            {
                gameObject.transform.parent = null;
                Remove(gameObject, true);
            }
            destroyed.Clear();
            if (sceneToLoad != null)
            {
                LoadScene(sceneToLoad.Value);
            }
            keys = new KeyCode[0];
        }

        // rigidbodies move by their velocity; colliders that come within their radii, one of them
        // with a rigidbody, tell every behaviour of both objects
        static void Physics()
        {
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Live<Collider>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Contact here is purely sphere against sphere by radius, whatever the
                    // collider type, unlike Unity, which uses each collider's real shape.
                    bool touches = a.gameObject != b.gameObject
                        && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                        && (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
                    if (!touches)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        Collide(a.gameObject, b.gameObject);
                        Collide(b.gameObject, a.gameObject);
                    }
                }
            }
        }

        static void Collide(GameObject gameObject, GameObject other)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
            }
        }

        // the scene's components of type T on active objects, in creation order
        internal static List<T> Live<T>() => components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToList();

        // a message found by name, private or public; what it throws is logged and the frame goes on
        static void Call(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, behaviour.GetType().Name + "." + message);
            }
        }

        internal static void LogException(Exception e, string where) =>
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
    }
}
