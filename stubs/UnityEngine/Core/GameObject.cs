// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activity, messages and the scene lookups. Draws and plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool prefab;
        internal bool keep;
        Transform t;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>Joins the scene at once.</summary>
        public GameObject(string name)
        {
            this.name = name;
            t = new Transform { gameObject = this };
            components.Add(t);
            Player.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get { return t; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy { get { return active && (t.up is null || t.up.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Player.Refresh(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds what [RequireComponent] asks for first; on an active scene object outside a
        /// builder, Awake and OnEnable run before it returns.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type need in r.types.Where(need => need != null && GetComponent(need) == null))
                {
                    AddComponent(need);
                }
            }
            Component c = Attach(componentType);
            if (c is MonoBehaviour b)
            {
                Player.Refresh(b);
            }
            return c;
        }

        /// <summary>A bare new component (a RectTransform takes the Transform's place), no messages.</summary>
        internal Component Attach(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(t is RectTransform))
                {
                    var r = new RectTransform { gameObject = this, up = t.up, children = t.children };
                    r.CopyFrom(t);
                    r.children.ForEach(child => child.up = r);
                    if (!(r.up is null))
                    {
                        r.up.children[r.up.children.IndexOf(t)] = r;
                    }
                    t.destroyed = true;
                    components[0] = t = r;
                }
                return t;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>This object's components, then its children's, depth first.</summary>
        internal IEnumerable<Component> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                yield return c;
            }
            foreach (Transform child in t.children.ToArray())
            {
                foreach (Component c in child.gameObject.Tree(includeInactive))
                {
                    yield return c;
                }
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Tree(includeInactive).OfType<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Tree(includeInactive).Where(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return Tree(false).OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the method, public or not, on every enabled MonoBehaviour of this object when
        /// it is active; a method without a parameter is called without the value.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            if (Player.IsLive(this))
            {
                foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                {
                    found |= b.enabled && !b.destroyed && Player.Send(b, methodName, value);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public static GameObject Find(string name)
        {
            // Compares the whole name only, so "Parent/Child" finds nothing unless some object
            // carries exactly that name, whereas Unity reads a '/' in the argument as a path down
            // the hierarchy.
            return Player.Scene().FirstOrDefault(go => go.name == name);
        }

        /// <summary>
        /// This call and the two below accept any tag: a tag that no object carries gives null or
        /// an empty array here, while Unity throws when the tag is not defined in the project's tag
        /// list.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Player.Scene().FirstOrDefault(go => go.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.Scene().Where(go => go.tag == tag).ToArray();
        }
    }
}
