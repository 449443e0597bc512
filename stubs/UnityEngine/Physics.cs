// Stand-in for the Unity engine: 2D physics with circle colliders. Bodies move by their velocity;
// overlaps are reported as collisions and nothing is pushed apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius; // in world units

        internal bool Overlaps(Vector2 point, float otherRadius) => Vector2.Distance(point, transform.position) < radius + otherRadius;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Colliders().Where(c => c.Overlaps(point, radius)).ToArray();

        static List<CircleCollider2D> Colliders() => Engine.Scene().SelectMany(go => go.components.OfType<CircleCollider2D>()).ToList();

        /// <summary>
        /// Moves each body by its velocity, then tells both objects of each pair of colliders, one
        /// of them with a body, when they start or stop overlapping.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Engine.Scene().SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * Engine.frameTime);
            }
            List<CircleCollider2D> colliders = Colliders();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && a.Overlaps(b.transform.position, b.radius))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in touching.Except(Engine.contacts).ToList())
            {
                Touch(a, b, "OnCollisionEnter2D");
            }
            foreach ((CircleCollider2D a, CircleCollider2D b) in Engine.contacts.Except(touching).ToList())
            {
                Touch(a, b, "OnCollisionExit2D");
            }
            Engine.contacts = touching;
        }

        static void Touch(CircleCollider2D a, CircleCollider2D b, string message)
        {
            Engine.Tell(a.gameObject, message, new Collision2D { gameObject = b.gameObject });
            Engine.Tell(b.gameObject, message, new Collision2D { gameObject = a.gameObject });
        }
    }
}
