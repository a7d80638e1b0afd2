// Stand-in for Unity's 2D physics, plain: circle colliders, ray and circle casts, remembered
// ignore pairs, and bodies that move by their velocity each fixed step. Contacts come from the
// host (Host.Contact). Only the members the game, the stubs and the example call.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(Host.layers, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
                mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public class Collider2D : Behaviour
    {
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform;
        public GameObject gameObject;
        public Vector2 relativeVelocity;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
        public float distance;

        public Transform transform => collider ? (collider.attachedRigidbody ? collider.attachedRigidbody.transform : collider.transform) : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => CircleCast(origin, 0, direction, distance, layerMask);

        /// <summary>The nearest enabled circle on an active object of the mask's layers that the
        /// swept circle touches within distance; one it starts inside is hit at once.</summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 d = direction.normalized;
            if (d.magnitude == 0)
                return new RaycastHit2D();
            foreach (Component c in Host.LiveComponents())
            {
                // Only CircleCollider2D is found here; Unity's casts test every 2D collider shape.
                if (!(c is CircleCollider2D circle) || !circle.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector2 center = circle.transform.position;
                float reach = circle.radius + radius;
                Vector2 toCenter = center - origin;
                float along = toCenter.x * d.x + toCenter.y * d.y;
                float missSquared = toCenter.x * toCenter.x + toCenter.y * toCenter.y - along * along;
                float t;
                if (toCenter.magnitude <= reach)
                    t = 0;
                else if (along < 0 || missSquared > reach * reach)
                    continue;
                else
                    t = along - Mathf.Sqrt(reach * reach - missSquared);
                if (t > distance || t >= best.distance)
                    continue;
                Vector2 at = origin + d * t;
                best = new RaycastHit2D { collider = circle, distance = t, point = center + (at - center).normalized * circle.radius };
            }
            return best.collider ? best : new RaycastHit2D();
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public float angularVelocity;
        public bool freezeRotation;
        Vector2 force;
        float torque;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                this.force += force;
        }

        public void AddTorque(float torque) => this.torque += torque;

        /// <summary>Each fixed step: forces change the velocity, the velocity moves the object.</summary>
        void FixedUpdate()
        {
            // No gravity, drag or collision response is applied here, unlike Unity's Rigidbody2D.
            float dt = Time.fixedDeltaTime;
            velocity += force / mass * dt;
            // Torque is divided by mass here; Unity divides it by the body's rotational inertia.
            angularVelocity += torque / mass * dt;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * dt);
            if (!freezeRotation && angularVelocity != 0)
                transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    /// <summary>
    /// The motor settings are only stored: nothing turns a wheel here, unlike Unity's joint.
    /// </summary>
    public class WheelJoint2D : Behaviour
    {
        public bool useMotor;
        public JointMotor2D motor;
    }
}
