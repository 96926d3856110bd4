// Stand-in for the Unity engine (4.x API): the engine's components and settings that the project's
// scripts use. Bodies fall and move by their velocity; there is no collision solver, no renderer and
// no sound output: renderers, sources and animators keep what they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum RigidbodySleepMode2D
    {
        NeverSleep,
        StartAwake,
        StartAsleep
    }

    public enum CollisionDetectionMode2D
    {
        None,
        Continuous
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        /// <summary>
        /// 1 / Application.targetFrameRate (1/60 while it is unset); the fixed step inside FixedUpdate.
        /// </summary>
        public static float deltaTime
        {
            get { return Host.inFixedStep ? fixedDeltaTime : 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); }
        }

        public static float time
        {
            get { return (float)Host.time; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    /// <summary>
    /// A fixed portrait screen.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 640; }
        }

        public static int height
        {
            get { return 1136; }
        }

        public static int sleepTimeout { get; set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public sealed class Rigidbody2D : Component
    {
        Vector2 force;
        float torque;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        /// <summary>
        /// Force: a velocity change of force / mass over the next fixed step; Impulse: force / mass at
        /// once. A kinematic body takes none.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        public void AddRelativeForce(Vector2 relativeForce)
        {
            AddForce(transform.rotation * relativeForce);
        }

        public void AddTorque(float torque)
        {
            if (!isKinematic) this.torque += torque;
        }

        internal void Step(float deltaTime)
        {
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity * gravityScale + force / mass) * deltaTime;
                angularVelocity += torque / mass * deltaTime;
                transform.position += (Vector3)(velocity * deltaTime);
                transform.Rotate(0, 0, angularVelocity * deltaTime);
            }
            force = Vector2.zero;
            torque = 0;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// For the host's contact rule: a trigger's contacts go to OnTrigger*2D.
        /// </summary>
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> copies)
        {
            if (connectedBody is Rigidbody2D body && copies.TryGetValue(body, out Object copy)) connectedBody = (Rigidbody2D)copy;
        }
    }

    /// <summary>
    /// Keeps its settings only.
    /// </summary>
    public sealed class SpringJoint2D : Joint2D
    {
        public float distance { get; set; }
        public float frequency { get; set; }
        public float dampingRatio { get; set; }
    }

    /// <summary>
    /// Keeps its settings only.
    /// </summary>
    public sealed class HingeJoint2D : Joint2D
    {
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// A blank texture of the given size.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
        public Vector2 mainTextureOffset { get; set; }

        internal Material Copy()
        {
            return (Material)MemberwiseClone();
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();

        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.material = material.Copy();
            return copy;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public int sortingOrder { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public Color backgroundColor { get; set; }

        /// <summary>
        /// The first enabled camera of the scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.live)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing; keeps its settings and whether it is playing.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1;
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
        }
    }

    /// <summary>
    /// Keeps the values given to SetBool; plays no animation.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public sealed class Collision2D
    {
        internal Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }

        public GameObject gameObject { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }
}
