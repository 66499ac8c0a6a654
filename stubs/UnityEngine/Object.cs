// Stand-in for the Unity engine, written from what the game's scripts, UIManager and the Player
// call: objects and their hierarchy, components, copies of prefabs. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Gone, bNull = (object)b == null || b.Gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        /// <summary>
        /// Copies the whole hierarchy: new scripts with their fields copied, and references that
        /// point inside the original hierarchy pointing at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = GameObject.Copy(original, parent, map);
            copy.name = original.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>()) Remap(component, map);
            // The log line is added by this stub, not by Unity. Here parent must not be null,
            // though Unity's Instantiate accepts a null parent.
            Engine.Log($"{copy.name} created under {parent.gameObject.name}");
            return copy;
        }

        static void Remap(Component copy, Dictionary<object, object> map)
        {
            for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object[] array)
                    {
                        var copied = (Object[])array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if ((object)copied[i] != null && map.TryGetValue(copied[i], out object to)) copied[i] = (Object)to;
                        field.SetValue(copy, copied);
                    }
                    else if (value is Object reference && map.TryGetValue(reference, out object to))
                    {
                        field.SetValue(copy, to);
                    }
                }
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.ActiveObjects().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        internal Object MemberCopy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";

        /// <summary>Made at the scene's root; a RectTransform among the types takes the Transform's place.</summary>
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            Engine.roots.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        GameObject(string name, bool rect)
        {
            this.name = name;
            components.Add(rect ? new RectTransform { gameObject = this } : new Transform { gameObject = this });
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !Gone && !transform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (InScene) Engine.Log(name + (value ? " shown" : " hidden"));
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(go => go.tag == tag);

        /// <summary>
        /// Unity's Find also takes a path with slashes; here only an exact name matches.
        /// </summary>
        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(go => go.name == name);

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform) { tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.Attach(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberCopy();
                clone.gameObject = copy;
                if (clone is Behaviour behaviour) behaviour.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Gone => destroyed || gameObject.Gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>This object's and its children's, active ones only.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Active(gameObject).SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unity's print goes through Debug.Log; here it becomes a log line prefixed with "print:".
        /// </summary>
        public static void print(object message) => Engine.Log("print: " + message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;

        /// <summary>World position: the parent's plus this one's own.</summary>
        public Vector3 position
        {
            // Unity's world position also applies the parents' rotation and scale; here the
            // positions are only added.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index) => children[index];

        public void Translate(Vector3 translation) => localPosition = localPosition + translation;

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Detach();
            Attach(newParent);
            if (newParent == null) Engine.roots.Add(gameObject);
            position = world;
        }

        internal void Detach()
        {
            if (parent == null) Engine.roots.Remove(gameObject);
            else parent.children.Remove(this);
        }

        internal void Attach(Transform newParent)
        {
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }
}
