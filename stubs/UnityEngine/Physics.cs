// Stand-in for the Unity engine's physics, kept plain: colliders are world-aligned boxes, bodies are
// integrated with forces, gravity and drag, pushed out of what they overlap, and triggers report overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 } };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { int l; return layers.TryGetValue(name, out l) ? l : -1; }
        // Host side: the project's named layers.
        public static void Define(string name, int layer) { layers[name] = layer; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

    public class Collision
    {
        public Vector3 relativeVelocity, impactForceSum;
        public ContactPoint[] contacts;
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component
    {
        internal bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, h = HalfSize;
            Vector3 half = new Vector3(Math.Abs(s.x) * h.x, Math.Abs(s.y) * h.y, Math.Abs(s.z) * h.z);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 HalfSize
        {
            get
            {
                Vector3 h = new Vector3(radius, radius, radius);
                h[direction] = Math.Max(height * 0.5f, radius);
                return h;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic;
        internal bool sleeping;
        internal Vector3 force, acceleration, torque, angularAcceleration;

        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: acceleration += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
            }
        }
        public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) { AddRelativeForce(new Vector3(x, y, z), mode); }
        /// <summary>
        /// Torque is divided by mass, both here and in Integrate. Unity divides it by the body's
        /// inertia tensor, so turning rates differ from the engine's.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode)
        {
            sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: torque += t; break;
                case ForceMode.Acceleration: angularAcceleration += t; break;
                case ForceMode.Impulse: angularVelocity += t / mass; break;
                case ForceMode.VelocityChange: angularVelocity += t; break;
            }
        }
        public Vector3 GetPointVelocity(Vector3 worldPoint)
        {
            return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);
        }
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }

        internal void Integrate(float dt)
        {
            if (!isKinematic && !sleeping)
            {
                velocity += (force / mass + acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                velocity = float.IsPositiveInfinity(drag) ? Vector3.zero : velocity * (1f / (1f + drag * dt));
                angularVelocity += (torque / mass + angularAcceleration) * dt;
                angularVelocity = float.IsPositiveInfinity(angularDrag) ? Vector3.zero : angularVelocity * (1f / (1f + angularDrag * dt));
                transform.position += velocity * dt;
                float w = angularVelocity.magnitude;
                if (w > 1e-6f) transform.RotateAround(worldCenterOfMass, angularVelocity / w, w * dt * Mathf.Rad2Deg);
            }
            force = acceleration = torque = angularAcceleration = Vector3.zero;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<long> ignored = new HashSet<long>();
        private static HashSet<long> contacts = new HashSet<long>(), triggers = new HashSet<long>();
        private static readonly Dictionary<long, KeyValuePair<Collider, Collider>> triggerPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            ignored.Clear(); contacts.Clear(); triggers.Clear(); triggerPairs.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        private static long Key(Collider a, Collider b)
        {
            int x = Math.Min(a.id, b.id), y = Math.Max(a.id, b.id);
            return ((long)x << 32) | (uint)y;
        }

        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        private static List<Collider> Colliders(List<GameObject> objects)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in objects)
                if (go.activeSelf && !go.destroyed)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.isEnabled && !col.destroyed) list.Add(col);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

        // The nearest non-trigger collider on the mask that the ray enters within distance;
        // a collider the ray starts inside is not hit, as in the engine.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders(Host.objects))
            {
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min, max;
                c.GetBox(out min, out max);
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                    miss = tmin > tmax;
                }
                if (miss || tmin < 0 || tmin > best) continue;
                best = tmin;
                found = true;
                Vector3 n = Vector3.zero;
                n[axis] = d[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + d * tmin, normal = n, distance = tmin, collider = c };
            }
            return found;
        }

        private static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float tolerance)
        {
            for (int i = 0; i < 3; i++)
                if (aMax[i] < bMin[i] - tolerance || bMax[i] < aMin[i] - tolerance) return false;
            return true;
        }

        private static bool Paired(Collider a, Collider b, Dictionary<Collider, Rigidbody> bodyOf)
        {
            if (ignored.Contains(Key(a, b))) return false;
            Rigidbody ra = bodyOf[a], rb = bodyOf[b];
            return (ra != null || rb != null) && !(ra != null && ra == rb);
        }

        internal static void Step(float dt, List<GameObject> objects)
        {
            List<Collider> colliders = Colliders(objects);
            // Each collider's body is looked up once a step.
            Dictionary<Collider, Rigidbody> bodyOf = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders) bodyOf[c] = c.attachedRigidbody;
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeSelf && !go.destroyed)
                    foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) { rb.Integrate(dt); bodies.Add(rb); }

            HashSet<long> nowTouching = new HashSet<long>();
            List<KeyValuePair<Collider, Collision>> entered = new List<KeyValuePair<Collider, Collision>>();
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic || body.sleeping) continue;
                foreach (Collider a in colliders)
                {
                    if (a.isTrigger || bodyOf[a] != body) continue;
                    foreach (Collider c in colliders)
                    {
                        if (c.isTrigger || c == a || !Paired(a, c, bodyOf)) continue;
                        Vector3 aMin, aMax, cMin, cMax;
                        a.GetBox(out aMin, out aMax);
                        c.GetBox(out cMin, out cMax);
                        if (!Overlap(aMin, aMax, cMin, cMax, 1e-3f)) continue;
                        long key = Key(a, c);
                        nowTouching.Add(key);
                        // Push the body out along the axis of least penetration.
                        float depth = float.PositiveInfinity;
                        Vector3 n = Vector3.zero;
                        for (int i = 0; i < 3; i++)
                        {
                            float up = cMax[i] - aMin[i], down = aMax[i] - cMin[i];
                            if (up < depth) { depth = up; n = Vector3.zero; n[i] = 1; }
                            if (down < depth) { depth = down; n = Vector3.zero; n[i] = -1; }
                        }
                        // The relativeVelocity reported below is this body's own velocity before
                        // the push-out. Unity subtracts the other body's velocity; this stub does
                        // not.
                        Vector3 v = body.velocity;
                        if (depth > 0) body.transform.position += n * depth;
                        float into = Vector3.Dot(body.velocity, n);
                        // Only this body is moved, and only its velocity into the contact is
                        // cancelled, so it slides on with no friction. Unity's default material
                        // applies friction.
                        if (into < 0) body.velocity -= n * into;
                        if (!contacts.Contains(key))
                        {
                            Vector3 point = (Vector3.Max(aMin, cMin) + Vector3.Min(aMax, cMax)) * 0.5f;
                            Vector3 impact = n * (Math.Max(0, -into) * body.mass);
                            entered.Add(new KeyValuePair<Collider, Collision>(a, new Collision { collider = c, relativeVelocity = v, impactForceSum = impact, contacts = new[] { new ContactPoint { point = point, normal = n, thisCollider = a, otherCollider = c } } }));
                            entered.Add(new KeyValuePair<Collider, Collision>(c, new Collision { collider = a, relativeVelocity = -v, impactForceSum = impact, contacts = new[] { new ContactPoint { point = point, normal = -n, thisCollider = c, otherCollider = a } } }));
                        }
                    }
                }
            }
            contacts = nowTouching;
            // Only OnCollisionEnter is sent. OnCollisionStay and OnCollisionExit, which Unity also
            // sends, never are.
            foreach (KeyValuePair<Collider, Collision> e in entered)
                e.Key.gameObject.SendMessage("OnCollisionEnter", e.Value, SendMessageOptions.DontRequireReceiver);

            HashSet<long> nowTriggering = new HashSet<long>();
            List<KeyValuePair<string, KeyValuePair<Collider, Collider>>> events = new List<KeyValuePair<string, KeyValuePair<Collider, Collider>>>();
            // Boxes as the bodies now stand, each worked out once.
            Vector3[] mins = new Vector3[colliders.Count], maxs = new Vector3[colliders.Count];
            for (int i = 0; i < colliders.Count; i++) colliders[i].GetBox(out mins[i], out maxs[i]);
            for (int ti = 0; ti < colliders.Count; ti++)
            {
                Collider t = colliders[ti];
                if (!t.isTrigger) continue;
                for (int oi = 0; oi < colliders.Count; oi++)
                {
                    Collider o = colliders[oi];
                    if (o == t || (o.isTrigger && o.id < t.id) || !Paired(t, o, bodyOf)) continue;
                    if (!Overlap(mins[ti], maxs[ti], mins[oi], maxs[oi], 0)) continue;
                    long key = Key(t, o);
                    nowTriggering.Add(key);
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(t, o);
                    triggerPairs[key] = pair;
                    events.Add(new KeyValuePair<string, KeyValuePair<Collider, Collider>>(triggers.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter", pair));
                }
            }
            foreach (long key in triggers)
                if (!nowTriggering.Contains(key))
                {
                    KeyValuePair<Collider, Collider> pair = triggerPairs[key];
                    triggerPairs.Remove(key);
                    if (pair.Key != null && pair.Value != null)
                        events.Add(new KeyValuePair<string, KeyValuePair<Collider, Collider>>("OnTriggerExit", pair));
                }
            triggers = nowTriggering;
            foreach (KeyValuePair<string, KeyValuePair<Collider, Collider>> e in events)
            {
                Collider a = e.Value.Key, b = e.Value.Value;
                if (a != null && b != null) a.gameObject.SendMessage(e.Key, b, SendMessageOptions.DontRequireReceiver);
                if (a != null && b != null) b.gameObject.SendMessage(e.Key, a, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
