// A stand-in for the Unity engine: objects, their components and the hierarchy of transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // a destroyed object, or a component of one, equals null, as in Unity
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        static bool Gone(Object obj) => obj is null || obj.destroyed;

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // a copy as a child of parent, with the original's position as its offset
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original, parent, original.transform.position);
            copy.name += "(Clone)";
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null, position);
            copy.name += "(Clone)";
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Vector3 offset)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.local = offset;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies references as they are, so a component pointing at
                // another object in the original still points at the original, unlike Unity's
                // Instantiate, which repoints them to the copies.
                copy.Add(component.Copy());
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform, child.local);
            }
            return copy;
        }

        // removed with its children at the end of the frame
        public static void Destroy(Object obj) => Host.destroyed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        internal bool activeSelf = true, inScene = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// The stub calls no OnEnable or OnDisable here, unlike Unity, which does when the active
        /// state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() =>
            destroyed ? throw new System.InvalidOperationException(name + " has been destroyed") : components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (inScene)
            {
                Host.components.Add(component);
            }
            return component;
        }

        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.Live<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // this object's first, then its active descendants' in hierarchy order
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(gameObject, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject from, List<T> found)
        {
            if (!from.activeSelf)
            {
                return;
            }
            found.AddRange(from.components.OfType<T>());
            foreach (Transform child in from.transform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 local;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;

        // the world position: the parent's plus this one's offset
        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + local;
            set => local = parentTransform is null ? value : value - parentTransform.position;
        }

        // setting it keeps the world position
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
            {
                rotation = Quaternion.LookRotation(worldPosition - position);
            }
        }

        // the direct children
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // runs the routine at once up to its first yield
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Host.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
            Host.coroutines.Remove(coroutine);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            return copy;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider { }

    public class SphereCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Sprite : Object { }

    public static class Resources
    {
        // the assets stored under the folder
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path).OfType<T>().ToArray();

        public static Object[] LoadAll(string path) =>
            Host.resources.Where(r => r.folder == path || r.folder.StartsWith(path + "/")).Select(r => (Object)r.asset).ToArray();
    }
}
