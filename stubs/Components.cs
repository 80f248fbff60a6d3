// Stand-in for the Unity engine (UnityEngine): the components the game uses, with sphere-only physics.
// Rendering, particles and sound have no device here: they keep their state and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        public int renderQueue = 2000;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public Material[] materials;
        public Material material { get => materials[0]; set => materials[0] = value; }
        public Material sharedMaterial => materials[0];

        internal override void Attach(GameObject owner)
        {
            base.Attach(owner);
            materials = materials == null ? new[] { new Material() } : materials.Select(m => new Material(m)).ToArray();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh;
    }

    public class ParticleSystem : Component
    {
        Color startColor;
        /// <summary>
        /// A new system lasts 1 second here, while Unity's default duration is 5.
        /// </summary>
        float duration = 1;

        public MainModule main => new MainModule { system = this };

        public bool IsAlive()
        {
            // Alive for exactly duration seconds after the object was made, unlike Unity, where
            // IsAlive depends on particles still living or still to be emitted.
            return Engine.time - gameObject.born < duration;
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { set { system.startColor = value; } }
            public float duration { set { system.duration = value; } }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        internal AudioClip played;

        public void PlayOneShot(AudioClip clip)
        {
            played = clip;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static bool Active(Collider c) => c.enabled && !c.destroyed && c.gameObject.Live;

        static bool HasBody(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<Rigidbody>() != null)
                {
                    return true;
                }
            }
            return false;
        }

        static void Message(Collider target, string method, object arg)
        {
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
            {
                Engine.Send(b, method, arg);
            }
        }

        /// <summary>
        /// No OnTriggerExit or Stay messages are sent here, unlike Unity, which sends them.
        /// </summary>
        internal static void Step()
        {
            List<SphereCollider> all = Engine.All<SphereCollider>();
            List<bool> bodies = all.ConvertAll(HasBody);
            HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = 0; j < all.Count && bodies[i]; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    if (j == i || (j < i && bodies[j]) || !Active(a) || !Active(b)
                        || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                    }
                    else if (a.isTrigger || b.isTrigger)
                    {
                        Message(a, "OnTriggerEnter", b);
                        Message(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Message(a, "OnCollisionEnter", new Collision { collider = b });
                        Message(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            }
            foreach ((SphereCollider a, SphereCollider b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (Active(a) && Active(b) && !a.isTrigger && !b.isTrigger)
                {
                    Message(a, "OnCollisionExit", new Collision { collider = b });
                    Message(b, "OnCollisionExit", new Collision { collider = a });
                }
            }
            touching = now;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (SphereCollider c in Engine.All<SphereCollider>().Where(c => Active(c) && ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                Vector3 toCenter = c.transform.position - origin;
                float along = Vector3.Dot(toCenter, d);
                float reach = radius + c.radius;
                float across = Vector3.Dot(toCenter, toCenter) - along * along;
                float distance = along - Mathf.Sqrt(reach * reach - across);
                if (across <= reach * reach && distance >= 0 && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Handheld
    {
        /// <summary>
        /// Does nothing here, unlike Unity, which vibrates the device on handheld platforms.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard error here, while Unity writes to its Console and log file.
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
