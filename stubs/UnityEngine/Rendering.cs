// Stand-in for Unity's rendering objects (Renderer, MeshRenderer, Material, MaterialPropertyBlock,
// Texture, Texture2D): nothing is drawn; materials, property blocks and texture pixels keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;

        public Material() { }
    }

    /// <summary>Per-renderer property overrides, set on a renderer without touching its material.</summary>
    public class MaterialPropertyBlock
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        /// <summary>Clear (all zero) when the block has no such colour.</summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            colors.Clear();
            if (other != null) foreach (KeyValuePair<string, Color> c in other.colors) colors[c.Key] = c.Value;
        }
    }

    public class Renderer : Component
    {
        [field: SerializeField] public Material sharedMaterial { get; set; }

        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block.CopyFrom(properties);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        protected Texture() { }

        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("Texture2D needs a positive width and height");
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Coordinates outside the texture are clamped to its edge.</summary>
        public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
        /// <summary>Would upload the pixels to the GPU; here the pixels are already where they are read from.</summary>
        public void Apply() { }

        int Index(int x, int y) => Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1);
    }
}
