/*
 * Stands in for Unity's engine (UnityEngine): textures holding RGBA pixels (decoded with
 * SkiaSharp), screen capture from a blank frame, an orthographic Camera, audio, colliders and
 * renderers. Nothing is drawn.
 */
using SkiaSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public TextureWrapMode wrapMode;
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        private int w, h;
        private Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipmap arguments are ignored: the texture always holds Color32 pixels,
        /// all zero at first, whereas Unity stores the format asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            w = width;
            h = height;
            pixels = new Color32[width * height];
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }

        // Rows run from the bottom up, as in Unity.
        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        /// <summary>
        /// Apply does nothing here; in Unity it uploads the changed pixels to the GPU, and
        /// makeNoLongerReadable drops the CPU copy.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

        // Copies from the screen, which is a blank black frame of Screen.width x Screen.height.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    bool onScreen = sx >= 0 && sy >= 0 && sx < Screen.width && sy < Screen.height;
                    if (onScreen && dx < w && dy < h) pixels[dy * w + dx] = new Color32(0, 0, 0, 255);
                }
            }
        }

        public bool LoadImage(byte[] data)
        {
            // Bytes that are no image leave the texture as it is, as in Unity.
            using (SKCodec codec = SKCodec.Create(new SKMemoryStream(data)))
            using (SKBitmap decoded = codec == null ? null : SKBitmap.Decode(codec))
            {
                if (decoded == null) return false;
                using (SKBitmap bitmap = decoded.Copy(SKColorType.Rgba8888))
                {
                    w = bitmap.Width;
                    h = bitmap.Height;
                    pixels = new Color32[w * h];
                    for (int y = 0; y < h; y++)
                    {
                        for (int x = 0; x < w; x++)
                        {
                            SKColor c = bitmap.GetPixel(x, y);
                            pixels[(h - 1 - y) * w + x] = new Color32(c.Red, c.Green, c.Blue, c.Alpha);
                        }
                    }
                }
            }
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float orthographicSize = 5f;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((view.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                (view.y / orthographicSize + 1f) * 0.5f * Screen.height, view.z);
        }
    }

    public class AudioClip : Object
    {
        internal WWW source;

        public bool isReadyToPlay { get { return source == null || source.isDone; } }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }
}
