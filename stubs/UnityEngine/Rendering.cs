// Stand-ins for Unity's renderer, audio and animation: they draw and play nothing, and record
// what was asked of them so that the host can show it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Textures, sprites, lights and renderers only hold their fields. Camera, AudioSource and
    /// Animator keep render counts, a sound list in Engine and parameter tables that the host can
    /// read.
    /// </summary>
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Nothing is copied into the texture here, unlike Unity, which reads the pixels of the
        /// active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        /// <summary>
        /// The depth argument is ignored.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = "sprite" };
        }
    }

    public class Material : Object { }

    public class Renderer : Behaviour { }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogStartDistance, fogEndDistance, ambientIntensity;
        public static Color fogColor, ambientLight;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];
        public RenderTexture targetTexture;
        public float fieldOfView = 60f;
        /// <summary>How often the camera was rendered, and whether fog was on at the last render.</summary>
        [NonSerialized] public int renderCount;
        [NonSerialized] public bool fogAtLastRender;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.SceneObjects())
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public void Render()
        {
            renderCount++;
            fogAtLastRender = RenderSettings.fog;
        }

        /// <summary>A pinhole projection onto a 1280x720 screen; z is the depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = 360f / Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Math.Abs(l.z) < 1e-4f ? 1e-4f : l.z;
            return new Vector3(640f + l.x / z * f, 360f + l.y / z * f, l.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] bool playing;

        /// <summary>
        /// Stays true after Play until Stop is called, whereas in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = true;
            Engine.Sounds.Add(name + (clip != null ? ":" + clip.name : ""));
        }

        public void PlayOneShot(AudioClip c)
        {
            Engine.Sounds.Add(name + (c != null ? ":" + c.name : ""));
        }

        public void Stop() { playing = false; }
    }

    public class AnimationEvent { }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between its keys.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    var a = keys[i - 1]; var b = keys[i];
                    return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Records its parameters; an event registered for a trigger is sent to its object the next frame.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] public readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] public readonly List<string> layers = new List<string>();
        [NonSerialized] public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        [NonSerialized] public readonly Dictionary<string, string> events = new Dictionary<string, string>();
        public float speed = 1f;

        public void SetTrigger(string name)
        {
            // A set trigger stays in the set until ResetTrigger, whereas Unity clears it when a
            // transition uses it.
            triggers.Add(name);
            string method;
            if (events.TryGetValue(name, out method)) Engine.QueueAnimationEvent(this, method);
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public int GetLayerIndex(string layerName) { return layers.IndexOf(layerName); }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
    }
}
