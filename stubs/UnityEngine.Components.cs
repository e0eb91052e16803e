// Stand-in for the Unity engine's built-in components and services: time, log, application,
// player prefs, keyboard input, materials, textures (decoded and encoded by SixLabors.ImageSharp),
// renderers, colliders, canvases, camera, animator and audio. Only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>A fixed step; the host keeps real-time pace.</summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
        public static int frameCount;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may silence them.</summary>
        public static TextWriter output = Console.Error;
        /// <summary>
        /// Unlike Unity, every exception passed to LogException is also kept in this list, after
        /// unwrapping reflection's TargetInvocationException.
        /// </summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static void Log(object message) => output?.WriteLine(message);
        public static void LogError(object message) => output?.WriteLine("ERROR " + message);
        public static void LogException(Exception e)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            exceptions.Add(e);
            output?.WriteLine("EXCEPTION " + e);
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        static string path = "";
        /// <summary>
        /// Settable here, and each set reloads PlayerPrefs from the new folder; Unity's path is
        /// read-only.
        /// </summary>
        public static string persistentDataPath { get => path; set { path = value; PlayerPrefs.Load(); } }
        public static bool isEditor => false;
        public static bool quitRequested;
        /// <summary>
        /// Only records the request; Unity's player quits.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    /// <summary>Kept in a file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        internal static void Load() => values = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Each SetInt rewrites the whole JSON file at once; Unity writes prefs to disk on quit or
        /// on PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        /// <summary>Host: the key goes down on the next frame.</summary>
        public static void PressKey(KeyCode key) => downFrame[key] = Time.frameCount + 1;
        public static bool GetKeyDown(KeyCode key) => downFrame.TryGetValue(key, out int f) && f == Time.frameCount;
    }

    public class Material : Object
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public Material() { }
        public Material(Material source) { name = source.name; values = new Dictionary<string, object>(source.values); }
        public void SetColor(string property, Color color) => values[property] = color;
        public void SetTexture(string property, Texture texture) => values[property] = texture;
        public Texture GetTexture(string property) => values.TryGetValue(property, out var v) ? (Texture)v : null;
        public void SetFloat(string property, float value) => values[property] = value;
    }

    public enum TextureFormat { RGBA32 = 4, ASTC_RGB_8x8 = 51, ASTC_8x8 = 51 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Image<Rgba32> image;
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) { this.width = width; this.height = height; }

        /// <summary>Decodes a PNG or JPEG; size and format become the file's.</summary>
        public bool LoadImage(byte[] data)
        {
            try { image = SixLabors.ImageSharp.Image.Load<Rgba32>(data); }
            catch (Exception) { return false; }
            width = image.Width;
            height = image.Height;
            return true;
        }

        public byte[] EncodeToJPG()
        {
            var ms = new MemoryStream();
            (image ?? new Image<Rgba32>(width, height)).SaveAsJpeg(ms);
            return ms.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect and pivot are ignored in this stub; Unity's sprite uses that rect of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        [NonSerialized] bool ownMaterial;
        /// <summary>The renderer's own copy, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class MeshCollider : Collider { }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any enabled Camera on an active object qualifies here; Unity's Camera.main looks only at
        /// cameras tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Nothing is played, so isPlaying stays true once set; in Unity it turns false when the
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
    }
}
