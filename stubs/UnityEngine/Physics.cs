// Stand-in for the Unity engine's physics and camera: colliders are spheres and the camera is orthographic.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sphere of radius around its transform's position.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (var c in Engine.Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.transform.position, position) < radius + c.radius)
                    found.Add(c);
            return found.ToArray();
        }

        /// <summary>
        /// The nearest sphere the ray enters.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Engine.Colliders())
            {
                Vector3 oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction);
                float disc = b * b - (oc.sqrMagnitude - c.radius * c.radius);
                if (disc < 0) continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t >= 0 && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>
        /// Built-in layers, and each other name the next user layer from 8 on.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            // This stub gives an unknown name the next user layer (8, then 9), unlike Unity, which
            // returns -1 for a name not defined in its settings.
            if (!layers.TryGetValue(layerName, out int layer))
                layers[layerName] = layer = 8 + layers.Count - 5;
            return layer;
        }
    }

    /// <summary>
    /// Orthographic, on a screen of 1000 by 1000 pixels.
    /// </summary>
    public class Camera : Behaviour
    {
        const float pixelWidth = 1000, pixelHeight = 1000;

        public float orthographicSize = 5f;

        public static Camera main => Engine.FindObjectOfType<Camera>(c => c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Quaternion r = transform.rotation;
            float h = orthographicSize, w = h * pixelWidth / pixelHeight;
            return transform.position
                + r * Vector3.right * ((position.x / pixelWidth * 2 - 1) * w)
                + r * Vector3.up * ((position.y / pixelHeight * 2 - 1) * h)
                + r * Vector3.forward * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.rotation * Vector3.forward);
    }
}
