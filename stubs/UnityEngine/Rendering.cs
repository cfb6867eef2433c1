// Stand-in for the Unity engine (UnityEngine): Renderer, Material, Shader, textures, colliders and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material mMaterial;
        public bool enabled { get; set; } = true;

        public Material material
        {
            get { return mMaterial ??= new Material(); }
            set { mMaterial = value; }
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7,
        DXT1 = 10, DXT5 = 12, RGBA4444 = 13,
        PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36,
        ETC2_RGB = 45, ETC2_RGBA1 = 46, ETC2_RGBA8 = 47,
        ASTC_RGB_4x4 = 48, ASTC_RGBA_4x4 = 54,
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipmap arguments are ignored and no pixels are kept; only the size is
        /// stored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the size from a PNG's IHDR chunk; other data is refused and the size kept.
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++)
                if (data[i] != sig[i]) return false;
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> cameras = new List<Camera>();

        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Returns the first added camera that is not destroyed, enabled or not, while Unity's
        /// Camera.main is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in cameras)
                    if (!c.mDestroyed) return c;
                return null;
            }
        }

        internal override void OnAdded()
        {
            cameras.Add(this);
        }
    }
}
