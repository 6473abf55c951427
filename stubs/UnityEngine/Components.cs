// Stand-in for Unity, written for this project: components that hold state only, the camera and
// the 2D colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>The camera's position plus the screen point, one unit a pixel.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 point) => transform.position + point;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }
    public class AnimatorController : RuntimeAnimatorController { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] Dictionary<string, float> floats;
        public void SetFloat(string name, float value) => (floats ??= new Dictionary<string, float>())[name] = value;
        public float GetFloat(string name) => floats != null && floats.TryGetValue(name, out var v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play sets isPlaying whether or not a clip is set, and it stays true until Stop. Unity
        /// turns it false when playback ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip shot) { }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 Min { get; }
        internal abstract Vector2 Max { get; }

        internal bool Overlaps(Collider2D other)
        {
            if (this is CircleCollider2D a && other is CircleCollider2D b)
                return Vector2.Distance(transform.position, other.transform.position) < a.radius + b.radius;
            if (this is BoxCollider2D && other is CircleCollider2D) return other.Overlaps(this);
            if (this is CircleCollider2D c && other is BoxCollider2D)
            {
                Vector2 p = transform.position;
                var near = new Vector2(Mathf.Clamp(p.x, other.Min.x, other.Max.x), Mathf.Clamp(p.y, other.Min.y, other.Max.y));
                return Vector2.Distance(p, near) < c.radius;
            }
            return Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Min => (Vector2)transform.position - size / 2;
        internal override Vector2 Max => (Vector2)transform.position + size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Min => (Vector2)transform.position - new Vector2(radius, radius);
        internal override Vector2 Max => (Vector2)transform.position + new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
    }
}
