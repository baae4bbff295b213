// Stand-in for Unity's rendering, UI and audio types: state only (sprites, renderers, atlases, pixel
// stores, materials, render textures, cameras, canvases, images, audio sources and clips). Nothing is
// drawn and nothing sounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[x + y * width] = color;
        }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(x, 0, width - 1) + Mathf.Clamp(y, 0, height - 1) * width];
        /// <summary>
        /// In Unity, Apply uploads the pixels to the GPU; here it does nothing.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTextureFormat format;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }
        /// <summary>
        /// Unity reuses pooled textures for GetTemporary; this always builds a new one, and
        /// ReleaseTemporary below frees nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default) =>
            new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect, pivot and pixels-per-unit are ignored: the sprite keeps only its texture,
        /// while Unity's sprite keeps all of them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it cannot find; this returns a new shader for any
        /// name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => floats[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public static class Graphics
    {
        /// <summary>
        /// Neither Blit overload writes anything, so dest keeps whatever it held, while Unity
        /// copies source into it, through the material when one is given.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public class Renderer : Behaviour
    {
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float aspect = 1.5f;

        public static Camera main =>
            Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        /// <summary>The main camera "renders": its behaviours get OnRenderImage with stand-in render textures.</summary>
        internal static void Render()
        {
            Camera cam = main;
            if (cam == null) return;
            foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>())
                if (b.enabled && Engine.FindMessage(b.GetType(), "OnRenderImage", 2) != null)
                    Engine.Send(b, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 0), new RenderTexture(Screen.width, Screen.height, 0));
        }
    }

    public class Canvas : Behaviour { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even after a clip that does not loop has
        /// ended; in Unity it turns false once the clip finishes.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Screen
    {
        public static int width = 720, height = 480;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        internal static void Reset() { width = 720; height = 480; fullScreen = false; }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        internal readonly List<Sprite> sprites = new List<Sprite>();
        public int spriteCount => sprites.Count;
        public Sprite GetSprite(string name) => sprites.FirstOrDefault(s => s.name == name);
    }

    public class PixelPerfectCamera : Behaviour
    {
        public int assetsPPU = 16;
        public int refResolutionX = 240;
        public int refResolutionY = 160;
        public bool upscaleRT;
    }
}

namespace UnityEditor.U2D
{
    /// <summary>Stand-in for the editor's atlas packing: the sprites an atlas holds.</summary>
    public static class SpriteAtlasExtensions
    {
        /// <summary>
        /// Only Sprite objects are kept and anything else is dropped, while Unity's atlas also
        /// takes textures and folders as packables.
        /// </summary>
        public static void Add(this UnityEngine.U2D.SpriteAtlas atlas, UnityEngine.Object[] objects) =>
            atlas.sprites.AddRange(objects.OfType<UnityEngine.Sprite>());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
