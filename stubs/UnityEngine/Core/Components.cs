// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour, Transform, RectTransform and their enums. Draws and plays nothing.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject is null ? base.name : gameObject.name; }
            set
            {
                if (gameObject is null)
                {
                    base.name = value;
                }
                else
                {
                    gameObject.name = value;
                }
            }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, null, options);
        }

        /// <summary>Instantiate's copy of a built-in component: every instance field of the concrete
        /// type, shallow.</summary>
        protected internal virtual void CopyFrom(Component source)
        {
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(this, f.GetValue(source));
                }
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        /// <summary>A disabled behaviour gets no Update, FixedUpdate or LateUpdate.</summary>
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    if (this is MonoBehaviour b)
                    {
                        Player.Refresh(b);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableSent;
        internal bool started;

        /// <summary>Runs the routine up to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Player.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Player.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Player.AddInvoke(this, methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Player.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }
    }

    /// <summary>A child's position is its parent's plus localPosition; parents' rotation and scale
    /// are not carried.</summary>
    public class Transform : Component
    {
        internal Transform up;
        internal System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return up is null ? localPosition : up.position + localPosition; }
            set { localPosition = up is null ? value : value - up.position; }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 world = position;
                up?.children.Remove(this);
                up = value is null || value.destroyed ? null : value;
                up?.children.Add(this);
                position = world;
                Player.Refresh(gameObject);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            localRotation = relativeTo == Space.Self ? localRotation * q : q * localRotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        protected internal override void CopyFrom(Component source)
        {
            var s = (Transform)source;
            localPosition = s.localPosition;
            localRotation = s.localRotation;
            localScale = s.localScale;
        }
    }

    /// <summary>rect is the Rect from offsetMin to offsetMax.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        /// <summary>
        /// Unlike Unity, where rect lies in the object's own space with its origin at the pivot (x
        /// is minus pivot.x times the width) and follows the anchors and the parent's rect, this
        /// rect comes from the two offsets alone: offsetMin (10, 20) and offsetMax (110, 70) give x
        /// 10, y 20, width 100 and height 50.
        /// </summary>
        public Rect rect { get { return new Rect(offsetMin.x, offsetMin.y, offsetMax.x - offsetMin.x, offsetMax.y - offsetMin.y); } }

        protected internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            if (source is RectTransform r)
            {
                offsetMin = r.offsetMin;
                offsetMax = r.offsetMax;
            }
        }
    }
}
