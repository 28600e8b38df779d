// Stand-in for the Unity engine: animator, sound, particles, materials, renderers and text keep their state for
// the scripts; nothing is drawn or heard. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var weight) ? weight : 0f; }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        // No state machine: there is no next state
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public struct AnimatorStateInfo
    {
        // An empty state: no name is its name
        public bool IsName(string name) { return false; }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public float panStereo;
        public float time;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// With no clip the sound never ends by itself: isPlaying stays true until Stop, whereas
        /// Unity's playback ends with the clip.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            time = 0f;
        }

        public void Stop() { isPlaying = false; }

        internal override void Tick(float deltaTime)
        {
            if (isPlaying)
            {
                time += deltaTime;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float duration = float.PositiveInfinity;
        public Color startColor;
        float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            time = 0f;
        }

        public void Stop() { isPlaying = false; }

        internal override void Wake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        internal override void Tick(float deltaTime)
        {
            time += deltaTime;
            if (time >= duration)
            {
                Stop();
            }
        }
    }

    public class Material : Object
    {
        public Color color;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name) { return colors.TryGetValue(name, out var value) ? value : default; }

        public void SetFloat(int nameID, float value) { floats[Shader.properties[nameID]] = value; }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };

        public Material material
        {
            // Returns the shared first material itself, whereas Unity's material gives the
            // renderer its own copy on first use.
            get => materials[0];
            set => materials[0] = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color;
    }

    public class TextMesh : Component
    {
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }
}
