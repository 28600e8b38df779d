// Stand-in for the Unity engine: bodies, colliders and the box cast. No gravity and no contact detection:
// the host sends the contacts. Not the engine.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionZ = 8,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Force,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public RigidbodyConstraints constraints;
        public bool isKinematic;

        // A force acts over one physics step of 0.02 s on a body of mass 1
        public void AddForce(Vector3 force)
        {
            velocity += force * 0.02f;
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z));
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * (mode == ForceMode.Force ? torque * 0.02f : torque);
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }

        internal override void Tick(float deltaTime)
        {
            if (isKinematic)
            {
                return;
            }
            // The bits 2, 4 and 8 freeze the position along x, y and z
            var frozen = (int)constraints;
            var step = velocity * deltaTime;
            transform.position += new Vector3((frozen & 2) == 0 ? step.x : 0, (frozen & 4) == 0 ? step.y : 0, (frozen & 8) == 0 ? step.z : 0);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Sweeps the box along the direction against the bounds of active, enabled colliders
        // (position plus or minus half the lossy scale) and reports the nearest; the box is not turned by orientation.
        // Colliders the box already overlaps where it starts are not hit, as in the engine.
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance)
        {
            hitInfo = default;
            var nearest = maxDistance;
            var d = direction.normalized;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                var scale = collider.transform.lossyScale;
                var offset = collider.transform.position - center;
                float enter = 0f, exit = float.MaxValue;
                bool overlaps = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    var reach = Math.Abs(scale[axis]) / 2 + Math.Abs(halfExtents[axis]);
                    overlaps &= Math.Abs(offset[axis]) < reach;
                    if (Math.Abs(d[axis]) < 1e-6f)
                    {
                        exit = Math.Abs(offset[axis]) < reach ? exit : -1f;
                        continue;
                    }
                    var near = (offset[axis] - reach) / d[axis];
                    var far = (offset[axis] + reach) / d[axis];
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (collider.enabled && !overlaps && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
