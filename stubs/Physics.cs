// Stand-in for the Unity engine: 2D box physics, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;

        // A force over one fixed step of 0.02 s.
        public void AddForce(Vector2 force) => velocity += force * (0.02f / mass);
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        // The offset is mirrored with the object's x scale.
        internal Vector2 center => new Vector2(transform.position.x + Math.Sign(transform.localScale.x) * offset.x, transform.position.y + offset.y);

        internal bool Overlaps(BoxCollider2D other) =>
            Math.Abs(center.x - other.center.x) < (size.x + other.size.x) / 2 - 1e-4f &&
            Math.Abs(center.y - other.center.y) < (size.y + other.size.y) / 2 - 1e-4f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // The nearest box on the mask's layers that the segment from origin meets.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Object.FindObjectsOfType<BoxCollider2D>().Where(b => (layerMask >> b.gameObject.layer & 1) == 1))
            {
                float near = 0, far = distance;
                bool Slab(float o, float d, float c, float half)
                {
                    if (d == 0) return Math.Abs(o - c) <= half;
                    float t1 = (c - half - o) / d, t2 = (c + half - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    return near <= far;
                }
                if (Slab(origin.x, direction.x, box.center.x, box.size.x / 2) && Slab(origin.y, direction.y, box.center.y, box.size.y / 2))
                {
                    hit.collider = box;
                    distance = near;
                }
            }
            return hit;
        }

        // Moves each body under gravity, stops it on solid boxes and sends OnTriggerEnter2D on entering a trigger.
        internal static void Step()
        {
            var boxes = Object.FindObjectsOfType<BoxCollider2D>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                var me = rb.GetComponent<BoxCollider2D>();
                var t = rb.transform;
                var solid = boxes.Where(b => b != me && !b.isTrigger).ToArray();
                float dt = Time.deltaTime;
                // Bodies move once a frame by the scaled frame time, not on Unity's fixed 0.02 s
                // step.
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - 9.81f * dt);
                t.position = new Vector3(t.position.x + rb.velocity.x * dt, t.position.y, t.position.z);
                if (solid.Any(me.Overlaps))
                {
                    t.position = new Vector3(t.position.x - rb.velocity.x * dt, t.position.y, t.position.z);
                    rb.velocity = new Vector2(0, rb.velocity.y);
                }
                t.position = new Vector3(t.position.x, t.position.y + rb.velocity.y * dt, t.position.z);
                var floor = solid.FirstOrDefault(me.Overlaps);
                if (floor != null)
                {
                    float y = rb.velocity.y < 0 ? floor.center.y + (floor.size.y + me.size.y) / 2 - me.offset.y : t.position.y - rb.velocity.y * dt;
                    t.position = new Vector3(t.position.x, y, t.position.z);
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
                foreach (var other in boxes.Where(b => b != me && b.isTrigger))
                {
                    if (!me.Overlaps(other)) touching.Remove((me, other));
                    else if (touching.Add((me, other)))
                    {
                        // Only OnTriggerEnter2D is sent, unlike Unity, which also sends
                        // OnTriggerStay2D, OnTriggerExit2D and collision messages.
                        me.gameObject.SendMessage("OnTriggerEnter2D", other);
                        other.gameObject.SendMessage("OnTriggerEnter2D", me);
                    }
                }
            }
        }
    }
}
