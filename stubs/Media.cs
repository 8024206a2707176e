// Stand-in for Unity's sound, animation and lighting (UnityEngine): they only keep their state,
// with no sound or screen. Only the members that src/ calls, plus Animation.length for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    /// <summary>Plays for its clip's length, which the host sets.</summary>
    public class Animation : Component
    {
        public float length;
        float end = float.NegativeInfinity;
        public void Play() => end = Time.time + length;
        public bool isPlaying => Time.time < end;
    }

    public class Light : Component
    {
        public float intensity = 1f;
    }

    public class Material : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientLight;
        public static float reflectionIntensity;
        public static bool fog;
        public static float fogEndDistance;
    }

    public class ParticleSystem : Component
    {
        float rate;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public float rateOverTimeMultiplier { get => system.rate; set => system.rate = value; }
        }
    }
}
