// Stand-in for the Unity engine (UnityEngine): renderers, materials, particle systems, sprites and textures, kept as state. Draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Named colours of a renderer; "_Color" (color) starts white.</summary>
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };

        public Material()
        {
        }

        /// <summary>A copy of source, with its own colours.</summary>
        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        /// <summary>The colour set under name; clear (all 0) if none was.</summary>
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : Color.clear;
        }
    }

    public class Renderer : Behaviour
    {
        Material own;

        /// <summary>This renderer's own Material, made on first use; a copied renderer gets a copy of it.</summary>
        public Material material
        {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }

        protected internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            if (own != null)
            {
                own = new Material(own);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    /// <summary>Keeps its colours and the positions set.</summary>
    public class LineRenderer : Renderer
    {
        List<Vector3> positions = new List<Vector3>();

        Color startColor = Color.white;
        Color endColor = Color.white;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index)
            {
                positions.Add(Vector3.zero);
            }
            positions[index] = position;
        }

        protected internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            positions = new List<Vector3>(positions);
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>
    /// Emits nothing. A looping system is always alive; a non-looping one is alive until duration
    /// seconds of game time have passed since it was made (or copied into the scene).
    /// </summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        float startTime = Time.time;

        public Color startColor { get; set; } = Color.white;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 1;

        public bool IsAlive()
        {
            return loop || Time.time - startTime < duration;
        }

        protected internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            startTime = Time.time;
        }
    }

    public class Sprite : Object
    {
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    /// <summary>A blank texture of a size: ReadPixels and Apply leave it blank.</summary>
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }
    }
}
