// Stand-ins for Unity's audio, camera, animation, particle, collider, text-mesh and screen types: they keep the
// values the game sets; nothing is heard or drawn. Camera maps points with a plain orthographic projection and
// Screen's size comes from UNITY_SCREEN_WIDTH / UNITY_SCREEN_HEIGHT (default 720 x 1280).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
        bool playing;
        float startedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Whether a clip is playing comes from Time.time and the clip's length, not from any audio
        /// output.
        /// </summary>
        public bool isPlaying => playing && (loop || clip == null || clip.length <= 0 || Time.time - startedAt < clip.length);

        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip) => playedOneShots.Add(clip);
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    // Picks a camera by its name and, if none matches, falls back to the first
                    // enabled camera; Unity looks for the MainCamera tag and gives null when no
                    // enabled camera has it.
                    if (c.name == "MainCamera" || c.name == "Main Camera") return c;
                    first ??= c;
                }
                return first;
            }
        }

        float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Nothing is played: PlayOneShot only appends its clip to this list, which Unity's
        /// AudioSource does not have.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2f * orthographicSize, p.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - p.y) / (2f * orthographicSize) + 0.5f, position.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }

    public static class Screen
    {
        public static int width => Size("UNITY_SCREEN_WIDTH", 720);
        public static int height => Size("UNITY_SCREEN_HEIGHT", 1280);
        static int Size(string name, int fallback) => int.TryParse(Environment.GetEnvironmentVariable(name), out var v) && v > 0 ? v : fallback;
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }

    public sealed class ParticleSystem : Component
    {
        public float startSize { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class Collision { }
    public class Collision2D { }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class ScriptableObject : Object { }

    [Serializable]
    public class AnimationCurve
    {
        /// <summary>
        /// Only two end points are kept; Unity's curve holds any number of keyframes, each with its
        /// own tangents.
        /// </summary>
        [SerializeField] float timeStart, valueStart, timeEnd = 1f, valueEnd = 1f;
        [SerializeField] bool ease;

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd, ease = true };

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

        public float Evaluate(float time)
        {
            float u = timeEnd == timeStart ? (time < timeStart ? 0f : 1f) : Math.Clamp((time - timeStart) / (timeEnd - timeStart), 0f, 1f);
            if (ease) u = u * u * (3f - 2f * u);
            return valueStart + (valueEnd - valueStart) * u;
        }
    }
}
