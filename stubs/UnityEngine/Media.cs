// Stand-in for the Unity engine's rendering, animation and audio types. There is no renderer and no
// audio device here, so these hold values only; audio time advances while a source plays.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Named colours, floats and vectors, as a shader's properties.</summary>
    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Texture2D mainTexture;
        public Material(string name) { this.name = name; }
        /// <summary>
        /// Copies the properties but not mainTexture, unlike Unity, whose copy constructor keeps
        /// all of the source's properties, texture included.
        /// </summary>
        public Material(Material source) { name = source.name; props = new Dictionary<string, object>(source.props); }
        T Get<T>(string p) { object v; return props.TryGetValue(p, out v) ? (T)v : default(T); }
        public Color GetColor(string p) { return Get<Color>(p); }
        public void SetColor(string p, Color c) { props[p] = c; }
        public float GetFloat(string p) { return Get<float>(p); }
        public void SetFloat(string p, float f) { props[p] = f; }
        public Vector4 GetVector(string p) { return Get<Vector4>(p); }
        public void SetVector(string p, Vector4 v) { props[p] = v; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;
        public bool enabled = true;
        public int sortingOrder;
        /// <summary>This renderer's own copy of its material.</summary>
        public Material material { get { return own ?? (own = new Material(sharedMaterial ?? new Material("Default"))); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        string value = "";
        public Color color = new Color(1, 1, 1, 1);
        /// <summary>A new text is shown to the player, so it is printed.</summary>
        public string text
        {
            get { return value; }
            set { if (this.value != value) Engine.Print("text " + name + ": " + value); this.value = value; }
        }
    }

    public class ParticleSystem : Component
    {
        public struct Particle { public Vector3 position; }
        public bool isPlaying;
        public Color startColor;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>Nothing is simulated, so no particle is alive.</summary>
        public int GetParticles(Particle[] particles) { return 0; }
    }

    public class AnimationState
    {
        public float speed = 1;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool isPlaying;
        public AnimationState this[string clip]
        {
            get
            {
                AnimationState s;
                // An unknown clip name creates a state here, while Unity's indexer gives null for
                // a clip that the Animation does not have.
                if (!states.TryGetValue(clip, out s)) states[clip] = s = new AnimationState();
                return s;
            }
        }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        internal override Component Clone()
        {
            var a = (Animation)base.Clone();
            a.states = new Dictionary<string, AnimationState>();
            return a;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Linear between keys, held flat past the ends.</summary>
    public class AnimationCurve
    {
        Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public float Evaluate(float t)
        {
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, time;
        public bool isPlaying;
        public void Play() { isPlaying = clip != null; time = 0; }
        public void Stop() { isPlaying = false; time = 0; }
        internal override void Step(float scaled, float real)
        {
            if (!isPlaying) return;
            time += real;
            if (time >= clip.length) Stop();
        }
    }

    public class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Holds blank pixels: there is no screen to read.</summary>
    public class Texture2D : Object
    {
        byte[] pixels;
        public Texture2D(int width, int height) { pixels = new byte[width * height * 4]; }
        public void ReadPixels(Rect source, int x, int y) { }
        public void Apply() { }
        /// <summary>No encoder here: the raw blank pixels.</summary>
        public byte[] EncodeToPNG() { return (byte[])pixels.Clone(); }
    }

    /// <summary>Reads a local file; there is no network.</summary>
    public class WWW : System.IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public WWW(string path)
        {
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "not found: " + path;
        }
        public void Dispose() { bytes = null; }
    }
}
