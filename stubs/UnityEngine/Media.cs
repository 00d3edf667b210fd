// Stand-in for Unity's engine: animation, audio, camera and the renderer-side types. Nothing is drawn
// or heard; clips have a length and time advances through them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; private set; }
        /// <summary>Stand-in only: a blank clip of the given length, in place of the art.</summary>
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    [Serializable]
    public class AnimationState
    {
        public string name;
        public float length;
        public float speed = 1f;
        public float time;
        internal bool playing;
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
    }

    /// <summary>Named clips; a playing state's time advances with its speed and the clip stops at its end.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        List<AnimationState> states = new List<AnimationState>();

        /// <summary>Adds a clip under a name; the first clip added becomes the default clip.</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, length = clip.length });
            if (this.clip == null) this.clip = clip;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state = states.FirstOrDefault(s => s.name == name);
                if (state == null && clip != null && clip.name == name)
                {
                    state = new AnimationState { name = name, length = clip.length };
                    states.Add(state);
                }
                return state;
            }
        }

        public bool isPlaying { get { return states.Any(s => s.playing); } }
        public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.playing); }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states) if (other != state && other.playing) { other.playing = false; other.time = 0; }
            state.playing = true;
            return true;
        }

        /// <summary>Plays the clip alongside those already playing.</summary>
        public void Blend(string animation) { AnimationState state = this[animation]; if (state != null) state.playing = true; }
        public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0; } }
        public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
        public void Sample() { }

        internal override void Advance(float dt)
        {
            if (!enabled) return;
            foreach (AnimationState s in states.Where(s => s.playing))
            {
                s.time += s.speed * dt;
                if ((s.speed >= 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0)) { s.playing = false; s.time = 0; }
            }
        }
    }

    /// <summary>Keeps the values and the state it is told to play.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>Stand-in only: a silent clip of the given length, in place of the sound.</summary>
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float left;
        /// <summary>Stand-in only: the clips played as one-shots, latest last.</summary>
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get { return left > 0; } }
        public void Play() { if (clip != null) { left = Math.Max(clip.length, 0.0001f); played.Add(clip); } }
        public void Stop() { left = 0; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) played.Add(clip); }
        internal override void Advance(float dt) { if (enabled && left > 0) left -= dt; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>No projection is simulated: the ray leaves the camera along its forward.</summary>
        public Ray ViewportPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public class Material : Object
    {
        string keywords = " ";
        internal Material Copy() { return new Material { name = name, keywords = keywords }; }
        public void EnableKeyword(string keyword) { if (!IsKeywordEnabled(keyword)) keywords += keyword + " "; }
        public void DisableKeyword(string keyword) { keywords = keywords.Replace(" " + keyword + " ", " "); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(" " + keyword + " "); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        [NonSerialized] bool instanced;

        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { sharedMaterial = sharedMaterial.Copy(); instanced = true; }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Sprite : Object
    {
        /// <summary>Stand-in only: a blank sprite, in place of the art.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
