// Plain stand-in for the Unity engine's physics queries: own code, written from what the game's
// scripts call. Enabled colliders are boxes in world space; there is no solver, only overlaps,
// rays and the trigger messages that follow from overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;

        /// <summary>The box this collider fills: centre, rotation and half sizes, in world space.</summary>
        internal abstract void WorldBox(out Vector3 centre, out Quaternion rotation, out Vector3 half);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void WorldBox(out Vector3 centre, out Quaternion rotation, out Vector3 half)
        {
            centre = transform.TransformPoint(center);
            rotation = transform.rotation;
            Vector3 s = transform.lossyScale;
            half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// With no collider set, this throws a NullReferenceException, where Unity's property gives
        /// null.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (Behaviour b in Engine.behaviours)
            {
                if (b is Collider c && c && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.IsTemplate) list.Add(c);
            }
            return list;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) { return OverlapBox(center, halfExtents, Quaternion.identity); }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            List<Collider> hits = new List<Collider>();
            foreach (Collider c in Live())
            {
                c.WorldBox(out Vector3 centre, out Quaternion rot, out Vector3 half);
                if (BoxesOverlap(center, orientation, halfExtents, centre, rot, half)) hits.Add(c);
            }
            return hits.ToArray();
        }

        /// <summary>
        /// Tests every layer (~0), while Unity's overload uses Physics.DefaultRaycastLayers, which
        /// leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, ~0); }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
        }

        /// <summary>The nearest box hit, found in each box's own frame by the slab test.</summary>
        static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = Mathf.Infinity };
            direction = direction.normalized;
            foreach (Collider c in Live())
            {
                // Triggers are always passed over here, while Unity's rays hit triggers by
                // default, as set by Physics.queriesHitTriggers.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.WorldBox(out Vector3 centre, out Quaternion rot, out Vector3 half);
                Quaternion inv = Quaternion.Inverse(rot);
                Vector3 o = inv * (origin - centre), d = inv * direction;
                float near = 0f, far = maxDistance;
                int axis = -1;
                float sign = 0f;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? half.x : i == 1 ? half.y : half.z;
                    if (Mathf.Abs(di) < 1e-8f)
                    {
                        missed = oi < -hi || oi > hi;
                        continue;
                    }
                    float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                    float s = -Mathf.Sign(di);
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > near) { near = t1; axis = i; sign = s; }
                    if (t2 < far) far = t2;
                    missed = near > far;
                }
                if (missed || axis < 0 || near >= hitInfo.distance) continue;
                Vector3 n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                hitInfo = new RaycastHit { point = origin + direction * near, normal = rot * n, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sends OnTriggerEnter and OnTriggerExit, once per change, to both objects of each pair with a trigger.</summary>
        internal static void UpdateTriggers()
        {
            List<Collider> live = Live();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // No Rigidbody is needed here, while in Unity a trigger message needs a
                    // Rigidbody on at least one of the two objects; this stub also sends no
                    // OnTriggerStay.
                    if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject) continue;
                    a.WorldBox(out Vector3 ca, out Quaternion ra, out Vector3 ha);
                    b.WorldBox(out Vector3 cb, out Quaternion rb, out Vector3 hb);
                    if (BoxesOverlap(ca, ra, ha, cb, rb, hb)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                if (!touching.Contains(pair)) Send(pair, "OnTriggerEnter");
            }
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                if (!now.Contains(pair) && pair.Key && pair.Value) Send(pair, "OnTriggerExit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(KeyValuePair<Collider, Collider> pair, string message)
        {
            pair.Key.gameObject.SendMessage(message, pair.Value);
            if (pair.Value) pair.Value.gameObject.SendMessage(message, pair.Key);
        }

        /// <summary>Separating-axis test of two boxes, each a centre, a rotation and half sizes.</summary>
        static bool BoxesOverlap(Vector3 ca, Quaternion ra, Vector3 ha, Vector3 cb, Quaternion rb, Vector3 hb)
        {
            Vector3[] a = { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward };
            Vector3[] b = { rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            List<Vector3> axes = new List<Vector3>(a);
            axes.AddRange(b);
            foreach (Vector3 x in a) foreach (Vector3 y in b) axes.Add(Vector3.Cross(x, y));
            Vector3 d = cb - ca;
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-8f) continue;
                float ra2 = ha.x * Mathf.Abs(Vector3.Dot(a[0], axis)) + ha.y * Mathf.Abs(Vector3.Dot(a[1], axis)) + ha.z * Mathf.Abs(Vector3.Dot(a[2], axis));
                float rb2 = hb.x * Mathf.Abs(Vector3.Dot(b[0], axis)) + hb.y * Mathf.Abs(Vector3.Dot(b[1], axis)) + hb.z * Mathf.Abs(Vector3.Dot(b[2], axis));
                if (Mathf.Abs(Vector3.Dot(d, axis)) > ra2 + rb2) return false;
            }
            return true;
        }
    }
}
