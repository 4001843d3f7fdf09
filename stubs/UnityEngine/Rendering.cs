// Stand-in for Unity's rendering data (Renderer, MeshRenderer, ParticleSystemRenderer, Material, Shader, Mesh, MeshFilter, Sprite).
// Not Unity's code: plain data written from how the game's scripts use it; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color { get; set; } = Color.white;

        public Material(Shader shader) { name = shader?.name; }
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
        }
        // Stand-in only: a blank material with a name (the host's art, or a placeholder for missing art).
        public Material(string name) { this.name = name; }

        public bool HasProperty(string name) => floats.ContainsKey(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetInt(string name, int value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool ownsMaterial;
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get => shared; set { shared = value; ownsMaterial = false; } }

        // As in Unity: reading material gives this renderer its own copy of the shared one; assigning sets it as is.
        public Material material
        {
            get
            {
                if (!ownsMaterial && shared != null) shared = new Material(shared) { name = shared.name + " (Instance)" };
                ownsMaterial = true;
                return shared;
            }
            set { shared = value; ownsMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer
    {
        public float minParticleSize { get; set; } = 0f;
        public float maxParticleSize { get; set; } = 0.5f;
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Sprite : Object { }
}
