// Stand-in for Unity's rendering objects: Camera (orthographic screen/world mapping), renderers,
// sprites, textures (blank placeholders), materials, ScreenCapture (a blank PNG), Gizmos and GUI.
// Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 35f;
        public float fieldOfView = 60f;
        public float aspect = (float)Screen.width / Screen.height;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Engine.AllObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => orthographicSize * 2f / Screen.height;

        /// <summary>
        /// Always maps as an orthographic camera that fills the whole screen; unlike Unity,
        /// orthographic, fieldOfView and rect are never consulted.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var local = new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }

    public class Renderer : Component
    {
        bool on = true;
        public bool enabled { get => on; set => on = value; }
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        /// <summary>Draws nothing.</summary>
        public void SetPosition(int i, Vector3 p) { }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Color color = Color.white;
        public Material(Shader s) { }
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int w, int h) { width = w; height = h; }
        public Texture2D(int w, int h, TextureFormat f, bool mip) { width = w; height = h; }
        /// <summary>
        /// ReadPixels, Apply and SetPixel keep no pixels, unlike Unity's Texture2D, so nothing
        /// written through them reaches EncodeToPNG.
        /// </summary>
        public void ReadPixels(Rect r, int x, int y, bool mip = false) { }
        public void Apply() { }
        public void SetPixel(int x, int y, Color c) { }
        /// <summary>Encodes a blank image of the texture's size as a PNG file's bytes.</summary>
        public byte[] EncodeToPNG() => Png.Blank(Math.Max(1, width), Math.Max(1, height));
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        /// <summary>
        /// The pivot argument is ignored here, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu = 100f) => new Sprite { texture = t, rect = r, pixelsPerUnit = ppu, name = t?.name ?? "" };
        /// <summary>A blank placeholder sprite (the host's stand-in for art).</summary>
        public static Sprite Blank(string name, int w = 100, int h = 100) { var s = Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f)); s.name = name; return s; }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size; a relative name goes under persistentDataPath.</summary>
        public static void CaptureScreenshot(string file)
        {
            string path = Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
            Engine.Output("[device] screenshot " + path);
        }
    }

    static class Png
    {
        // A valid PNG of w x h white pixels (8-bit greyscale, stored deflate blocks).
        public static byte[] Blank(int w, int h)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++) { raw.WriteByte(0); raw.Write(Enumerable.Repeat((byte)255, w).ToArray(), 0, w); }
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var o = new MemoryStream();
            o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var hdr = new byte[13];
            Be(hdr, 0, w); Be(hdr, 4, h); hdr[8] = 8; hdr[9] = 0;
            Chunk(o, "IHDR", hdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
            return o.ToArray();
        }
        static void Be(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; Be(len, 0, data.Length); s.Write(len, 0, 4);
            var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td, 0, td.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1; }
            var c = new byte[4]; Be(c, 0, (int)~crc); s.Write(c, 0, 4);
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        /// <summary>What was drawn since the host last cleared it, one line a shape.</summary>
        public static readonly List<string> Drawn = new List<string>();
        public static void DrawWireCube(Vector3 c, Vector3 s) => Drawn.Add($"WireCube center {matrix.MultiplyPoint(c)} size {Vector3.Scale(matrix.scale, s)}");
        public static void DrawFrustum(Vector3 c, float fov, float max, float min, float aspect) => Drawn.Add($"Frustum center {matrix.MultiplyPoint(c)} fov {fov} range {min}-{max} aspect {aspect:F2}");
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect r, Texture t) { }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
        /// <summary>
        /// Interpolates in a straight line between neighbouring keys, whereas Unity's curves follow
        /// each key's tangents, so only a two-key curve from Linear matches Unity's result.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe { public float time, value; public Keyframe(float t, float v) { time = t; value = v; } }

    public class AudioClip : Object
    {
        public float length = 1f;
        public static AudioClip Blank(string name, float length = 1f) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float startedAt = -1;
        /// <summary>Playing from Play until Stop, or until the clip's length has passed (unless it loops).</summary>
        public bool isPlaying => startedAt >= 0 && (loop || clip == null || Time.realtimeSinceStartup - startedAt < clip.length);
        /// <summary>
        /// Keeps counting from Play past the clip's length, even for a looping source, whereas
        /// Unity's time is the position within the clip.
        /// </summary>
        public float time => startedAt < 0 ? 0 : Time.realtimeSinceStartup - startedAt;
        public void Play() { startedAt = Time.realtimeSinceStartup; }
        public void Stop() { startedAt = -1; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}
