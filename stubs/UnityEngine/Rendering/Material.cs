// Part of the plain stand-in for the Unity engine (rendering state): materials, values kept to be read back; own code written from the callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        /// <summary>The renderer this material was made for by Renderer.material, if any.</summary>
        internal Renderer instanceOf;

        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        // Colours and vectors share one store, as in the engine.
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(0f, 0f, 0f, 0f); }
        public void SetColor(string name, Color value) { vectors[name] = value; }
        public Color GetColor(string name) { return GetVector(name); }

        // Textures and colour arrays are only drawn with, and nothing draws here.
        public void SetTexture(string name, Texture value) { }
        public void SetColorArray(string name, Color[] values) { }
    }
}
