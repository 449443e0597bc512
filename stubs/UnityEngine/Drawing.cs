// Stand-in for the Unity engine: textures held as pixels (rows bottom first), render targets that
// draw into them, sprites and their renderers. Nothing reaches a screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
        internal Color[] pixels;

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height)
        {
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);

        /// <summary>
        /// Copies the source rectangle of the active render target to (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture target = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                Array.Copy(target.pixels, ((int)source.y + y) * target.width + (int)source.x, pixels, (destY + y) * width + destX, (int)source.width);
            }
        }
    }

    public class RenderTexture : Texture
    {
        internal static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height)
        {
        }
    }

    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture target) => RenderTexture.active = target;

        /// <summary>
        /// Stamps the texture, scaled to the rectangle given in the GL matrix's coordinates, into
        /// the active target, blended by its alpha.
        /// </summary>
        public static void DrawTexture(Rect rect, Texture texture)
        {
            Texture target = RenderTexture.active;
            Rect m = GL.matrix;
            float x0 = (rect.x - m.x) / m.width * target.width, x1 = (rect.x + rect.width - m.x) / m.width * target.width;
            float y0 = (rect.y - m.y) / m.height * target.height, y1 = (rect.y + rect.height - m.y) / m.height * target.height;
            for (int y = Math.Max(0, (int)MathF.Round(Math.Min(y0, y1))); y < Math.Min(target.height, MathF.Round(Math.Max(y0, y1))); y++)
            {
                for (int x = Math.Max(0, (int)MathF.Round(Math.Min(x0, x1))); x < Math.Min(target.width, MathF.Round(Math.Max(x0, x1))); x++)
                {
                    // where this pixel's centre falls in the texture, 0 to 1 across
                    float u = (x + 0.5f - x0) / (x1 - x0), v = (y + 0.5f - y0) / (y1 - y0);
                    Color s = texture.pixels[Math.Min((int)(v * texture.height), texture.height - 1) * texture.width + Math.Min((int)(u * texture.width), texture.width - 1)];
                    ref Color d = ref target.pixels[y * target.width + x];
                    d = new Color(s.r * s.a + d.r * (1 - s.a), s.g * s.a + d.g * (1 - s.a), s.b * s.a + d.b * (1 - s.a), s.a + d.a * (1 - s.a));
                }
            }
        }
    }

    public static class GL
    {
        // left, bottom, right - left and top - bottom of the pixel matrix
        internal static Rect matrix;
        static Stack<Rect> saved = new Stack<Rect>();

        public static void PushMatrix() => saved.Push(matrix);
        public static void PopMatrix() => matrix = saved.Pop();
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) => matrix = new Rect(left, bottom, right - left, top - bottom);

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor)
            {
                Array.Fill(RenderTexture.active.pixels, backgroundColor);
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public float pixelsPerUnit;

        // The pivot is taken to be the centre.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string property, Texture texture) => textures[property] = texture;
    }

    public abstract class Renderer : Component
    {
        Material ownMaterial;

        public Material material => ownMaterial ??= new Material();
        public abstract Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        // The sprite's size in world units times the scale, centred on the object.
        public override Bounds bounds => new Bounds(transform.position, new Vector3(
            sprite.texture.width / sprite.pixelsPerUnit * transform.localScale.x, sprite.texture.height / sprite.pixelsPerUnit * transform.localScale.y, 0));
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }
}
