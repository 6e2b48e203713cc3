// Stand-in for Unity's sprite, audio, particle and 2D physics components, written from what the
// scripts call. Sprites and clips are blank placeholders; sound plays in simulated time only.
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    /// <summary>A blank placeholder sprite: a name and nothing to draw.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public SpriteMaskInteraction maskInteraction;
    }

    /// <summary>A silent clip: a name and a length.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float endTime = -1f;

        public bool isPlaying { get { return clip != null && Time.time < endTime; } }

        public void Play() { endTime = clip == null ? -1f : Time.time + clip.length; }

        public void Stop() { endTime = -1f; }
    }

    /// <summary>A particle system that is alive for its duration after it wakes.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        readonly float startTime = Time.time;

        public bool IsAlive() { return Time.time < startTime + duration; }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var center = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                return new Bounds(center, new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.bounds.Contains2D(point)).ToArray();
        }
    }

    public class AsyncOperation { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}

namespace UnityEngine.UI
{
    /// <summary>The scripts import this namespace and use none of its types.</summary>
    internal static class Namespace { }
}
