// Stands in for the Unity engine: physics, rendering, sound and the other parts that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    // Axis-aligned: rotation and scale are not applied.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2f;
        internal Vector3 max => transform.position + center + size / 2f;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        internal Vector3 velocity;
    }

    public struct RaycastHit
    {
        internal BoxCollider box;

        public Collider collider => box;
        public Transform transform => box?.transform;
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static IEnumerable<BoxCollider> Colliders() => Object.FindObjectsOfType<BoxCollider>().Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (BoxCollider c in Colliders())
            {
                float d = Entry(c, origin, direction.normalized);
                if ((layerMask & 1 << c.gameObject.layer) != 0 && d <= maxDistance && d < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { box = c, distance = d };
                }
            }
            return hitInfo.box != null;
        }

        // How far along the ray it enters the box; infinity when it misses or starts inside.
        static float Entry(BoxCollider c, Vector3 o, Vector3 d)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { c.min.x, c.min.y, c.min.z }, maxs = { c.max.x, c.max.y, c.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-6f)
                {
                    if (os[i] <= mins[i] || os[i] >= maxs[i]) return float.PositiveInfinity;
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near >= 0 && near <= far ? near : float.PositiveInfinity;
        }

        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // Gravity, then OnTriggerEnter to both objects of each pair that began to overlap.
        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.velocity = rb.isKinematic || !rb.useGravity ? Vector3.zero : rb.velocity + Vector3.down * 9.81f * Time.deltaTime;
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            BoxCollider[] all = Colliders().ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    BoxCollider a = all[i], b = all[j];
                    Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
                    Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
                    // Any two enabled boxes send OnTriggerEnter when they begin to overlap, unlike
                    // Unity, which needs a trigger collider and a Rigidbody; nothing sends
                    // OnTriggerExit, and bodies are never pushed apart.
                    if (hi.x - lo.x > 1e-3f && hi.y - lo.y > 1e-3f && hi.z - lo.z > 1e-3f && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Host.Send(a.gameObject, "OnTriggerEnter", b);
                        Host.Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // Keeps the names of the clips played, for the host to read.
    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The volume scale is ignored and no sound plays.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Host.sounds.Add(clip.name);
    }

    public class AudioListener : Behaviour { }

    // Holds no animations: a trigger changes nothing.
    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying, emitting = true;

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled { get => system.emitting; set => system.emitting = value; }
        }

        public EmissionModule emission => new EmissionModule { system = this };

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Projector : Behaviour
    {
        public float fieldOfView;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Throws when no active object is tagged MainCamera, unlike Unity, which gives null.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }
}
