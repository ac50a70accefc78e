// A stand-in for the Unity engine: 2D physics with axis-aligned boxes, one step a frame. Bodies
// fall and move by their velocity; overlapping colliders send enter messages once; a body is
// pushed out of a solid collider that has no body.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.deltaTime : 1);

        /// <summary>
        /// Move ignores angularVelocity and FreezeRotation, so bodies never turn, unlike Unity,
        /// which rotates a body by its angular velocity.
        /// </summary>
        internal void Move()
        {
            bool freeX = (constraints & RigidbodyConstraints2D.FreezePositionX) == 0;
            bool freeY = (constraints & RigidbodyConstraints2D.FreezePositionY) == 0;
            if (freeY)
                velocity.y -= 9.81f * gravityScale * Time.deltaTime;
            transform.position += new Vector3(freeX ? velocity.x : 0, freeY ? velocity.y : 0, 0) * Time.deltaTime;
        }
    }

    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        public Vector2 offset;
        public abstract Bounds bounds { get; }
        protected Vector3 center => transform.position + (Vector3)offset;
        internal Rigidbody2D body => GetComponent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds => new Bounds(center, size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is tested here as its bounding square, unlike Unity, which collides the round
        /// shape, so corners overlap that a real circle would miss.
        /// </summary>
        public override Bounds bounds => new Bounds(center, new Vector3(2 * radius, 2 * radius, 0));
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly HashSet<long> ignored = new HashSet<long>(), touching = new HashSet<long>();

        static long Key(Collider2D a, Collider2D b) => ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
                ignored.Add(Key(collider1, collider2));
            else
                ignored.Remove(Key(collider1, collider2));
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        static bool Alive(Collider2D a, Collider2D b) => a.gameObject.Alive && b.gameObject.Alive;

        internal static void Step(GameObject[] live)
        {
            foreach (var body in live.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.Move();

            var colliders = live.SelectMany(g => g.GetComponents<Collider2D>()).ToArray();
            var enters = new List<(Collider2D, Collider2D)>();
            var solids = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.body == null && b.body == null))
                        continue;
                    long key = Key(a, b);
                    if (ignored.Contains(key) || !a.bounds.Overlaps(b.bounds))
                    {
                        touching.Remove(key);
                        continue;
                    }
                    if (touching.Add(key))
                        enters.Add((a, b));
                    // Only a body meeting a collider without a body is pushed out; two bodies that
                    // overlap get enter messages but pass through each other, unlike Unity, which
                    // separates them.
                    if (!a.isTrigger && !b.isTrigger && (a.body == null || b.body == null))
                        solids.Add(a.body == null ? (b, a) : (a, b));
                }

            // Triggers first, so that a platform's trigger can ignore the platform before it stops a body.
            foreach (var (a, b) in enters.Where(p => p.Item1.isTrigger || p.Item2.isTrigger))
            {
                if (Alive(a, b))
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                if (Alive(a, b))
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in enters.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                if (ignored.Contains(Key(a, b)))
                    touching.Remove(Key(a, b));
                if (Alive(a, b) && !ignored.Contains(Key(a, b)))
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                if (Alive(a, b) && !ignored.Contains(Key(a, b)))
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
            }
            foreach (var (moving, still) in solids)
                if (Alive(moving, still) && !ignored.Contains(Key(moving, still)) && moving.bounds.Overlaps(still.bounds))
                    PushOut(moving, still);
        }

        /// <summary>Moves the body out along the axis of least overlap and stops it on that axis,
        /// unless it is already moving away.</summary>
        static void PushOut(Collider2D moving, Collider2D still)
        {
            Bounds m = moving.bounds, s = still.bounds;
            float left = m.max.x - s.min.x, right = s.max.x - m.min.x, down = m.max.y - s.min.y, up = s.max.y - m.min.y;
            float x = Math.Min(left, right), y = Math.Min(up, down);
            var body = moving.body;
            if (x < y)
            {
                float push = left < right ? -left : right;
                moving.transform.position += new Vector3(push, 0, 0);
                if (push * body.velocity.x < 0)
                    body.velocity.x = 0;
            }
            else
            {
                float push = down < up ? -down : up;
                moving.transform.position += new Vector3(0, push, 0);
                if (push * body.velocity.y < 0)
                    body.velocity.y = 0;
            }
        }
    }
}
