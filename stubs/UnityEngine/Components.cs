// Stand-in for the Unity engine's built-in components (UnityEngine): plain 2D physics with no
// collision detection, renderers, Animator, AudioSource, ParticleSystem, TextMesh and IMGUI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    /// <summary>
    /// Keeps a velocity; AddForce changes it by F (unit mass) over one fixed step; a dynamic simulated
    /// body falls with gravity and moves each frame.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        private float _angularVelocity;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;

        public void AddTorque(float torque) => _angularVelocity += torque * Time.fixedDeltaTime;

        internal void Simulate(float dt)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic || dt <= 0)
            {
                return;
            }
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
            if (_angularVelocity != 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, _angularVelocity * dt) * transform.rotation;
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class HingeJoint2D : Behaviour
    {
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>Enabled colliders whose position lies within the radius of the point.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Engine.ActiveComponents<Collider2D>()
                .Where(c => c.enabled && Vector2.Distance(c.transform.position, point) <= radius)
                .ToArray();

        internal static void Simulate(float dt)
        {
            foreach (var body in Engine.ActiveComponents<Rigidbody2D>())
            {
                if (body)
                {
                    body.Simulate(dt);
                }
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
    }

    /// <summary>Holds triggers; the host plays the clips and sends their events.</summary>
    public class Animator : Behaviour
    {
        internal List<string> _triggers = new List<string>();

        public void SetTrigger(string name)
        {
            if (!_triggers.Contains(name))
            {
                _triggers.Add(name);
            }
        }

        /// <summary>No clip here reads a parameter.</summary>
        public void SetInteger(string name, int value)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public int PlayCount;

        /// <summary>A clip plays for one frame here, there being no sound device.</summary>
        public bool isPlaying => _playFrame == Time.frameCount;

        private int _playFrame = -1;

        public void Play()
        {
            PlayCount++;
            _playFrame = Time.frameCount;
        }
    }

    public class ParticleSystem : Component
    {
        private float _startDelay;

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float startDelay
            {
                get => _system._startDelay;
                set => _system._startDelay = value;
            }
        }
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color = Color.white;
        public string text;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class Texture2D : Object
    {
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        /// <summary>Nothing is drawn here.</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }
}
