// Stand-in for Unity's physics queries and camera projection (Collider, BoxCollider,
// CapsuleCollider, Physics.Raycast, RaycastHit, LayerMask, Camera): boxes aligned with the world
// axes around each collider, and a pinhole camera. Written from how src/ and the player call them.
using System;

namespace UnityEngine
{
    internal struct Bounds
    {
        public Vector3 min, max;

        public bool Overlaps(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        /// <summary>The world box that holds the collider's local box.</summary>
        internal Bounds WorldBounds()
        {
            Bounds box = new Bounds { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 half = LocalSize / 2;
                Vector3 local = LocalCenter + new Vector3((corner & 1) == 0 ? -half.x : half.x, (corner & 2) == 0 ? -half.y : half.y, (corner & 4) == 0 ? -half.z : half.z);
                Vector3 p = transform.TransformPoint(local);
                box.min = new Vector3(Math.Min(box.min.x, p.x), Math.Min(box.min.y, p.y), Math.Min(box.min.z, p.z));
                box.max = new Vector3(Math.Max(box.max.x, p.x), Math.Max(box.max.y, p.y), Math.Max(box.max.z, p.z));
            }
            return box;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    /// <summary>Upright along y: a box of radius by height by radius.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        /// <summary>Layer names by number; the host names its own.</summary>
        public static readonly string[] layerNames = new string[32];

        public int value;

        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
        }

        /// <summary>The nearest enabled collider on an active object in the layers of the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Engine.SceneComponents<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float distance = Entry(ray, c.WorldBounds());
                if (distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = distance, point = ray.origin + ray.direction * distance, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Where the ray enters the box; infinity when it misses or starts inside.</summary>
        static float Entry(Ray ray, Bounds box)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (d[axis] == 0)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : float.PositiveInfinity;
        }
    }

    /// <summary>A pinhole camera at its transform, looking along its z axis, over the whole Screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        float FocalPixels { get { return Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360); } }

        /// <summary>Pixels with the origin at bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x / local.z * FocalPixels,
                Screen.height / 2f + local.y / local.z * FocalPixels, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / FocalPixels, (position.y - Screen.height / 2f) / FocalPixels, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
