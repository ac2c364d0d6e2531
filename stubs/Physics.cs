// Stands in for Unity's 2D physics so that the game's scripts run here, plainly: bodies fall and move
// by their velocity, colliders are axis-aligned boxes, overlaps give trigger and collision messages.
// No rotation, friction, bounce or mass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None,
        FreezePosition
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        // Mass 1, over one step.
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.deltaTime;
        }

        internal bool Free => constraints != RigidbodyConstraints2D.FreezePosition;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        internal Vector2 Center => (Vector2)transform.position + offset;

        internal virtual Vector2 Extents => Vector2.zero;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Extents => size * 0.5f;
    }

    // Its bounding square.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public readonly Collider2D collider;

        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // With distance 0: the overlap of the circle with the colliders on the mask's layers.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            // The direction and distance arguments go unused, and the first overlapping collider
            // in search order is returned. Unity instead sweeps the circle along the direction for
            // that distance and reports the closest hit.
            foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector2 d = origin - c.Center;
                float dx = System.Math.Max(0, Mathf.Abs(d.x) - c.Extents.x), dy = System.Math.Max(0, Mathf.Abs(d.y) - c.Extents.y);
                if (dx * dx + dy * dy <= radius * radius)
                {
                    return new RaycastHit2D { collider = c };
                }
            }
            return new RaycastHit2D();
        }

        static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.Free))
            {
                body.velocity += gravity * body.gravityScale * Time.deltaTime;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            Collider2D[] all = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null) || !Overlap(a, b))
                    {
                        continue;
                    }
                    bool touching = contacts.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!touching)
                        {
                            Tell(a, b, "OnTriggerEnter2D");
                        }
                        // Unity sends OnTriggerStay2D on each physics step while a trigger pair
                        // keeps overlapping; this stub never sends it.
                        continue;
                    }
                    Separate(a, b);
                    Tell(a, b, touching ? "OnCollisionStay2D" : "OnCollisionEnter2D");
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts.Where(p => !now.Contains(p)))
            {
                Tell(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            }
            contacts = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Center - b.Center;
            return Mathf.Abs(d.x) < a.Extents.x + b.Extents.x && Mathf.Abs(d.y) < a.Extents.y + b.Extents.y;
        }

        // Pushes the moving body back out along the shallower axis and stops it on that axis.
        static void Separate(Collider2D a, Collider2D b)
        {
            bool moveA = a.attachedRigidbody != null && a.attachedRigidbody.Free;
            Collider2D mover = moveA ? a : b, other = moveA ? b : a;
            Rigidbody2D body = mover.attachedRigidbody;
            if (body == null || !body.Free)
            {
                return;
            }
            Vector2 d = mover.Center - other.Center;
            float px = mover.Extents.x + other.Extents.x - Mathf.Abs(d.x), py = mover.Extents.y + other.Extents.y - Mathf.Abs(d.y);
            Vector2 v = body.velocity;
            if (px < py)
            {
                mover.transform.position += new Vector3(d.x < 0 ? -px : px, 0, 0);
                v.x = 0;
            }
            else
            {
                mover.transform.position += new Vector3(0, d.y < 0 ? -py : py, 0);
                v.y = 0;
            }
            body.velocity = v;
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            Engine.Send(a.gameObject, message, trigger ? b : new Collision2D(b));
            Engine.Send(b.gameObject, message, trigger ? a : new Collision2D(a));
        }
    }
}
