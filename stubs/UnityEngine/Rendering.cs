// Stand-in for Unity's rendering, picture and loading types (Renderer, Material, Texture2D, WWW,
// WaitForEndOfFrame): nothing is drawn; textures hold pixels, read from the Screen's picture and
// written or read as PNG through BigGustave. Written from how src/ and the player call them.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>This renderer's own instance, copied from the shared one on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) sharedMaterial = new Material(sharedMaterial);
                ownMaterial = true;
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            Texture texture;
            return textures.TryGetValue(propertyName, out texture) ? texture : null;
        }
    }

    public class Texture : Object { }

    public enum TextureFormat { RGB24, RGBA32 }

    /// <summary>Pixels held row by row from the bottom, as Unity does.</summary>
    public class Texture2D : Texture
    {
        internal Color32[] pixels;
        bool hasAlpha = true;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
            hasAlpha = textureFormat != TextureFormat.RGB24;
        }

        internal void Resize(int newWidth, int newHeight)
        {
            width = newWidth;
            height = newHeight;
            pixels = new Color32[newWidth * newHeight];
        }

        /// <summary>Copies a part of the screen (origin bottom left) to x, y of this texture.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture2D screen = Screen.picture;
            for (int row = 0; row < (int)source.height; row++)
                for (int col = 0; col < (int)source.width; col++)
                {
                    int sx = (int)source.x + col, sy = (int)source.y + row, tx = destX + col, ty = destY + row;
                    if (tx >= width || ty >= height) continue;
                    bool onPicture = screen != null && sx < screen.width && sy < screen.height;
                    pixels[ty * width + tx] = onPicture ? screen.pixels[sy * screen.width + sx] : new Color32(0, 0, 0, 255);
                }
        }

        /// <summary>Uploads to the graphics card in Unity; there is none here.</summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(width, height, hasAlpha);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[(height - 1 - y) * width + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, y);
                }
            using (MemoryStream stream = new MemoryStream())
            {
                builder.Save(stream);
                return stream.ToArray();
            }
        }

        internal void LoadPng(Png png)
        {
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    pixels[(height - 1 - y) * width + x] = new Color32(p.R, p.G, p.B, png.HasAlphaChannel ? p.A : (byte)255);
                }
        }
    }

    public class WaitForEndOfFrame { }

    /// <summary>Loads a local file:// image at once; error is null when it loaded.</summary>
    public class WWW : IDisposable
    {
        Png png;

        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try
            {
                using (FileStream stream = File.OpenRead(path)) png = Png.Open(stream);
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(2, 2);
                LoadImageIntoTexture(result);
                return result;
            }
        }

        /// <summary>The texture takes the image's size and pixels.</summary>
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (png != null) tex.LoadPng(png);
        }

        public void Dispose() { png = null; }
    }
}
