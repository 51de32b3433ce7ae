// Stand-in for the Unity engine (UnityEngine): plain 2D physics (bodies, circle and box colliders, contacts). Draws and plays nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
    }

    /// <summary>A body moved by its velocity each physics step unless kinematic; no gravity, no spin.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    /// <summary>A shape centred on its transform's position, axis aligned.</summary>
    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial { get; set; }

        internal virtual bool IsCircle => false;

        /// <summary>Half width and half height in world units (both the radius for a circle).</summary>
        internal virtual Vector2 HalfSize => Vector2.zero;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool IsCircle => true;

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.localScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r, r);
            }
        }
    }

    /// <summary>A 1 x 1 box scaled by the transform's localScale.</summary>
    public class BoxCollider2D : Collider2D
    {
        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Vector2(Math.Abs(s.x) / 2, Math.Abs(s.y) / 2);
            }
        }
    }

    /// <summary>What OnCollisionEnter2D is told: the other object, and its velocity minus the receiver's, before the bounce.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; private set; }
        public Vector2 relativeVelocity { get; private set; }

        internal Collision2D(GameObject other, Vector2 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }
    }

    public static class Physics2D
    {
        /// <summary>Raised at the start of each Step(dt), before bodies move (PointForceComponent pulls bodies here).</summary>
        public static event Action<float> Stepped;

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The first active collider under the point, circles before boxes; null if none.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            List<Collider2D> all = ActiveColliders();
            foreach (bool circles in new[] { true, false })
            {
                foreach (Collider2D c in all)
                {
                    if (c.IsCircle != circles)
                    {
                        continue;
                    }
                    Vector2 d = point - (Vector2)c.transform.position;
                    Vector2 h = c.HalfSize;
                    if (circles ? d.sqrMagnitude <= h.x * h.x : Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// One physics step (the frame loop calls it after each FixedUpdate). Moves each active
        /// non-kinematic body by velocity x dt, in sub-steps of at most 0.1 units so nothing passes
        /// through a thin shape. After each sub-step, every pair of active colliders on different
        /// objects, at least one with a non-kinematic body, that overlap: the moving body is pushed
        /// out along the contact normal and its velocity reflected if it moves into the other (two
        /// moving bodies: half the push each, both reflected), then, if the pair has just begun to
        /// overlap, both objects get OnCollisionEnter2D.
        /// </summary>
        public static void Step(float dt)
        {
            Stepped?.Invoke(dt);
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            float longest = 0;
            foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody2D)))
            {
                Rigidbody2D body = (Rigidbody2D)o;
                if (!body.isKinematic)
                {
                    bodies.Add(body);
                    longest = Math.Max(longest, body.velocity.magnitude * dt);
                }
            }
            int steps = Math.Clamp((int)Math.Ceiling(longest / 0.1f), 1, 50);
            for (int i = 0; i < steps; i++)
            {
                foreach (Rigidbody2D body in bodies)
                {
                    if (body && !body.isKinematic)
                    {
                        body.transform.position += (Vector3)(body.velocity * (dt / steps));
                    }
                }
                Contacts();
            }
        }

        static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> all = new List<Collider2D>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled)
                {
                    all.Add(c);
                }
            }
            return all;
        }

        static Rigidbody2D Moving(Collider2D c)
        {
            Rigidbody2D body = c.GetComponent<Rigidbody2D>();
            return body != null && !body.isKinematic ? body : null;
        }

        static void Contacts()
        {
            List<Collider2D> all = ActiveColliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(GameObject, Collision2D)> messages = new List<(GameObject, Collision2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i];
                    Collider2D b = all[j];
                    Rigidbody2D ra = Moving(a);
                    Rigidbody2D rb = Moving(b);
                    if (a.gameObject == b.gameObject || (ra == null && rb == null))
                    {
                        continue;
                    }
                    Vector2 normal;
                    float depth;
                    if (!Overlap(a, b, out normal, out depth))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    Vector2 va = ra != null ? ra.velocity : Vector2.zero;
                    Vector2 vb = rb != null ? rb.velocity : Vector2.zero;
                    float share = ra != null && rb != null ? 0.5f : 1;
                    if (ra != null)
                    {
                        Bounce(ra, -normal, depth * share);
                    }
                    if (rb != null)
                    {
                        Bounce(rb, normal, depth * share);
                    }
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        messages.Add((a.gameObject, new Collision2D(b.gameObject, vb - va)));
                        messages.Add((b.gameObject, new Collision2D(a.gameObject, va - vb)));
                    }
                }
            }
            touching = now;
            foreach ((GameObject target, Collision2D collision) in messages)
            {
                if (target)
                {
                    target.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>Pushes the body along out (pointing away from the other) and reflects its velocity if it heads into the other.</summary>
        static void Bounce(Rigidbody2D body, Vector2 away, float distance)
        {
            body.transform.position += (Vector3)(away * distance);
            float into = Vector2.Dot(body.velocity, away);
            if (into < 0)
            {
                body.velocity = body.velocity - away * (2 * into);
            }
        }

        /// <summary>Whether a and b overlap; normal points from a toward b, depth is how far they overlap along it.</summary>
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            Vector2 ca = a.transform.position;
            Vector2 cb = b.transform.position;
            Vector2 ha = a.HalfSize;
            Vector2 hb = b.HalfSize;
            if (a.IsCircle && b.IsCircle)
            {
                Vector2 d = cb - ca;
                float dist = d.magnitude;
                normal = dist > 1e-6f ? d / dist : Vector2.up;
                depth = ha.x + hb.x - dist;
                return depth > 0;
            }
            if (a.IsCircle || b.IsCircle)
            {
                bool circleFirst = a.IsCircle;
                bool hit = CircleBox(circleFirst ? ca : cb, circleFirst ? ha.x : hb.x, circleFirst ? cb : ca, circleFirst ? hb : ha, out normal, out depth);
                if (!circleFirst)
                {
                    normal = -normal;
                }
                return hit;
            }
            Vector2 e = cb - ca;
            float px = ha.x + hb.x - Math.Abs(e.x);
            float py = ha.y + hb.y - Math.Abs(e.y);
            normal = px < py ? new Vector2(Mathf.Sign(e.x), 0) : new Vector2(0, Mathf.Sign(e.y));
            depth = Math.Min(px, py);
            return px > 0 && py > 0;
        }

        /// <summary>Circle against box; normal points from the circle toward the box.</summary>
        static bool CircleBox(Vector2 c, float r, Vector2 box, Vector2 h, out Vector2 normal, out float depth)
        {
            Vector2 d = c - box;
            if (Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y)
            {
                float px = h.x - Math.Abs(d.x);
                float py = h.y - Math.Abs(d.y);
                normal = px < py ? new Vector2(-Mathf.Sign(d.x), 0) : new Vector2(0, -Mathf.Sign(d.y));
                depth = Math.Min(px, py) + r;
                return true;
            }
            Vector2 closest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            Vector2 gap = d - closest;
            float dist = gap.magnitude;
            normal = -gap / dist;
            depth = r - dist;
            return depth > 0;
        }
    }
}
