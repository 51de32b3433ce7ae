// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object (null once destroyed, Instantiate, Destroy, the Find calls). Draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Gives the name alone, while Unity's ToString adds the type in parentheses, as in "Ship
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        static bool Dead(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !Dead(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b))
            {
                return Dead(a) && Dead(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>Destroyed at the end of the frame (OnDisable and OnDestroy first).</summary>
        public static void Destroy(Object obj)
        {
            if (!Dead(obj) && !Player.doomed.Contains(obj))
            {
                Player.doomed.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null)
            {
                return;
            }
            Transform root = go.transform;
            while (!(root.up is null))
            {
                root = root.up;
            }
            root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>Components (or GameObjects) of that type on active scene objects, as an array of that type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Collect(type, false);
        }

        internal static Object[] Collect(Type type, bool all)
        {
            var found = new List<Object>();
            foreach (GameObject go in Player.objects)
            {
                if (all || (!go.prefab && go.activeInHierarchy))
                {
                    found.AddRange(new Object[] { go }.Concat(go.components).Where(type.IsInstanceOfType));
                }
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            return Clone(original, go is null ? Vector3.zero : go.transform.position, go is null ? Quaternion.identity : go.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation);
        }

        /// <summary>Copies the GameObject (or the component's GameObject) with its children into the scene,
        /// named original + "(Clone)"; Awake and OnEnable run on the copy before it is returned.</summary>
        static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Any Object that is neither a GameObject nor a Component, such as a ScriptableObject,
            // gets this error and null here, whereas Unity copies such objects.
            if (Dead(source))
            {
                Debug.LogError("The Object you want to instantiate is null.");
                return null;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is MonoBehaviour)
                {
                    CopyFields((MonoBehaviour)pair.Key, (MonoBehaviour)pair.Value, map);
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            Player.Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component d = copy.Attach(c.GetType());
                map[c] = d;
                if (!(c is MonoBehaviour))
                {
                    d.CopyFrom(c);
                }
            }
            if (!(parent is null))
            {
                copy.transform.up = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>As Unity's serialisation: public (and [SerializeField]) fields, references into the
        /// cloned hierarchy pointed at the clones, arrays and lists copied.</summary>
        static void CopyFields(MonoBehaviour source, MonoBehaviour copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        f.SetValue(copy, Remap(f.GetValue(source), map));
                    }
                }
            }
            copy.on = source.on;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array a && a.Rank == 1)
            {
                Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    b.SetValue(Remap(a.GetValue(i), map), i);
                }
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList b = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    b.Add(Remap(item, map));
                }
                return b;
            }
            // Any other value is shared with the clone, not copied. Unity behaves otherwise in two
            // cases. It gives the clone its own copy of a [Serializable] class instance. It leaves
            // a field it cannot serialise, such as a Dictionary, at the clone's own initial value.
            return value;
        }
    }
}
