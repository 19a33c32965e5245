// Stand-in for UnityEngine.ParticleSystem: no particles are drawn; it keeps its playing state and
// the module settings the scripts write through EmissionModule, MainModule and ShapeModule.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 1;
        [SerializeField] internal bool emissionEnabled = true;
        [SerializeField] internal MinMaxCurve rateOverTime = new MinMaxCurve(10);
        [SerializeField] internal float startSize = 1;
        [SerializeField] internal Color startColor = Color.white;
        internal Mesh shapeMesh;
        float stopAt = float.NegativeInfinity;
        bool stopped;

        /// <summary>
        /// With loop set, this stub reports playing for any active object, even when playOnAwake is
        /// false and Play was never called, where Unity would report not playing.
        /// </summary>
        public bool isPlaying => !stopped && gameObject.activeInHierarchy && (loop || Time.time < stopAt || stopAt == float.NegativeInfinity && playOnAwake);
        public bool isStopped => !isPlaying;
        public void Play() { stopped = false; stopAt = Time.time + duration; }
        public void Play(bool withChildren) => Play();
        public void Stop() => stopped = true;
        public void Stop(bool withChildren) => Stop();
        /// <summary>
        /// Unity's Pause leaves isPaused true and isStopped false; here pausing is the same as
        /// stopping, so isStopped reads true.
        /// </summary>
        public void Pause() => stopped = true;
        public void Clear() { }
        public void Simulate(float t) { }

        public EmissionModule emission => new EmissionModule(this);
        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve startSize { get => system.startSize; set => system.startSize = value.constant; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
            public bool loop { get => system.loop; set => system.loop = value; }
            public float duration => system.duration;
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public Mesh mesh { get => system.shapeMesh; set => system.shapeMesh = value; }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh;
    }

    [Serializable]
    public class Keyframe
    {
        public float time, value;
        public Keyframe() { }
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Piecewise-linear between its keys (a curve's shape is art).</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / Math.Max(1e-6f, keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
