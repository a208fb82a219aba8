// Part of the plain stand-in for the Unity engine (rendering state): shaders and their globals, kept to be read back; own code written from the callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        static readonly Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
        static readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        static readonly HashSet<string> keywords = new HashSet<string>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        /// <summary>
        /// Shader.Find here never fails and builds a new Shader on every call, so two calls with
        /// the same name give different objects; Unity's Shader.Find returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void SetGlobalFloat(string name, float value) { floats[name] = value; }
        public static float GetGlobalFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        // Colours and vectors share one store, as in the engine.
        public static void SetGlobalVector(string name, Vector4 value) { vectors[name] = value; }
        public static Vector4 GetGlobalVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(0f, 0f, 0f, 0f); }
        public static void SetGlobalColor(string name, Color value) { vectors[name] = value; }
        public static Color GetGlobalColor(string name) { return GetGlobalVector(name); }

        public static void SetGlobalMatrix(string name, Matrix4x4 value) { matrices[name] = value; }
        public static Matrix4x4 GetGlobalMatrix(string name) { return matrices.TryGetValue(name, out Matrix4x4 m) ? m : Matrix4x4.identity; }

        public static void SetGlobalTexture(string name, Texture value) { textures[name] = value; }
        public static Texture GetGlobalTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
