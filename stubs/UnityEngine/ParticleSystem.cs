// Stand-in for Unity's ParticleSystem: the module settings the scripts read and change, no particles.
// Not Unity's code: written from how the game's scripts use it. The modules are structs, as in Unity,
// that read and write the system's own fields, so a change made through a module copy persists.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxGradient startColor = new MinMaxGradient(Color.white);
        Burst[] bursts = new Burst[0];
        float shapeRadius = 1f;
        float radialMultiplier = 1f;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public int burstCount => system.bursts.Length;
            public int GetBursts(Burst[] bursts)
            {
                int n = Math.Min(bursts.Length, system.bursts.Length);
                Array.Copy(system.bursts, bursts, n);
                return n;
            }
            public void SetBursts(Burst[] bursts) => system.bursts = (Burst[])bursts.Clone();
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal VelocityOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public float radialMultiplier { get => system.radialMultiplier; set => system.radialMultiplier = value; }
        }

        public struct Burst
        {
            /// <summary>
            /// A burst keeps only its count here; Unity's Burst also has time, cycle count and
            /// repeat interval.
            /// </summary>
            public MinMaxCurve count { get; set; }
        }

        public struct MinMaxCurve
        {
            /// <summary>
            /// Only the constant is kept; Unity's MinMaxCurve also has curve and two-constant
            /// modes.
            /// </summary>
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            /// <summary>
            /// Only one colour is kept; Unity's MinMaxGradient also has gradient and two-colour
            /// modes.
            /// </summary>
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
