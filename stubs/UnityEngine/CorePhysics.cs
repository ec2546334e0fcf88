// Stand-in for Unity's camera and 2D physics, not the real thing: an orthographic Camera mapping screen pixels
// to world units, box colliders that are hit by rays and that touch (Engine sends OnCollisionEnter2D / Stay2D /
// Exit2D while two enabled boxes on active objects overlap; no forces). Also the GraphicsBuffer type and the
// UnityEngine.EventSystems namespace, which the scripts name only in using directives.
namespace UnityEngine
{
    // The main camera is the first enabled Camera on an active object tagged "MainCamera".
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        // The screen's height spans 2 * orthographicSize world units around the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.rotation * Vector3.forward);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics2D
    {
        // The nearest enabled box (smallest z) on an active object that contains the ray's x, y; else an empty hit.
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity)
        {
            Collider2D best = null;
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c.enabled && c.Contains(ray.origin) && (best == null || c.transform.position.z < best.transform.position.z))
                    {
                        best = c;
                    }
                }
            }
            return new RaycastHit2D { collider = best };
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual bool Contains(Vector3 p) => false;

        internal virtual bool Overlaps(Collider2D other) => false;
    }

    // A box of size (world units, scale not applied) centred at the object's position plus offset.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        private Vector2 Center => (Vector2)transform.position + offset;

        internal override bool Contains(Vector3 p)
        {
            Vector2 c = Center;
            return System.Math.Abs(p.x - c.x) <= size.x / 2f && System.Math.Abs(p.y - c.y) <= size.y / 2f;
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box))
            {
                return false;
            }
            Vector2 a = Center, b = box.Center;
            return System.Math.Abs(a.x - b.x) <= (size.x + box.size.x) / 2f && System.Math.Abs(a.y - b.y) <= (size.y + box.size.y) / 2f;
        }
    }

    // What a script's OnCollision...2D gets: collider is the other object's collider.
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }

        public GameObject gameObject => collider != null ? collider.gameObject : null;

        public Transform transform => collider != null ? collider.transform : null;
    }

    // Named only by `using static UnityEngine.GraphicsBuffer;`.
    public sealed class GraphicsBuffer
    {
        private GraphicsBuffer()
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    // Named only by using directives.
    public class EventSystem : Behaviour
    {
    }
}
