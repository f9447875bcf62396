// Plain stand-in for the Unity engine: physics on a ground plane at y = 0, rendering, animation and
// events, with no more simulation than the scripts call for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Moves the transform, stopping at the ground.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 target = transform.position + motion;
            isGrounded = target.y <= 0f;
            if (isGrounded) target.y = 0f;
            transform.position = target;
        }
    }

    public struct WheelHit
    {
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;

        /// <summary>
        /// The ground point below the wheel, while the ground is within reach of the suspension.
        /// </summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            Vector3 centre = transform.position;
            hit = new WheelHit { point = new Vector3(centre.x, 0f, centre.z) };
            return centre.y >= 0f && centre.y <= radius + suspensionDistance;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(new Vector3(0f, steerAngle, 0f));
        }
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
        public Vector3 velocity;

        /// <summary>
        /// Each force given to AddForceAtPosition, with its position.
        /// </summary>
        public readonly List<(Vector3 force, Vector3 position)> forces = new List<(Vector3, Vector3)>();

        /// <summary>
        /// An impulse in local space, on a mass of 1.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force;

        public void AddForceAtPosition(Vector3 force, Vector3 position) => forces.Add((force, position));
    }

    public static class Physics
    {
        public static readonly HashSet<(Collider, Collider)> ignoredCollisions = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2) => ignoredCollisions.Add((collider1, collider2));
    }

    public class Camera : Behaviour
    {
        public Rect pixelRect;
        public bool orthographic;

        /// <summary>
        /// One screen pixel is one world unit.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.GetValueOrDefault(name);
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; set; }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        event Action<T0> listeners;

        public void AddListener(Action<T0> call) => listeners += call;

        public void Invoke(T0 arg0) => listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
