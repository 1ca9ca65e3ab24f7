// Stand-in for Unity's plain components and services: effects, audio, renderers and their assets,
// the camera's projection, the animator's clip, touch input, fog, PlayerPrefs and Resources.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public int playCount;
        /// <summary>
        /// Only counts calls; Unity's Play starts emitting particles.
        /// </summary>
        public void Play() { playCount++; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public int playCount;
        public void Play() { playCount++; }
    }

    // Missing art: sprites and materials are blank placeholders.
    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        /// <summary>
        /// Copies just the color, the only property this stub keeps, where Unity copies all shader
        /// properties.
        /// </summary>
        public void CopyPropertiesFromMaterial(Material mat) { color = mat.color; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Component
    {
        Material own;
        // Reading .material gives this renderer its own instance, as Unity does.
        public Material material
        {
            get
            {
                if (own == null) own = new Material();
                return own;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Fixed size here; in Unity these come from the camera's screen or target texture.
        /// </summary>
        public int pixelWidth = 1280, pixelHeight = 720;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            float f = pixelHeight / 2f / (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(pixelWidth / 2f + p.x / p.z * f, pixelHeight / 2f + p.y / p.z * f, p.z);
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public AnimationClip clip;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // Host: the touches of the coming frames.
        public static Touch[] touches = new Touch[0];
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = System.Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory and cleared on Engine.Reset; Unity's PlayerPrefs are saved to disk and
        /// outlive the session.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        static PlayerPrefs() { Engine.onReset += () => prefs.Clear(); }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Resources() { Engine.onReset += () => assets.Clear(); }

        // Host: puts an asset at a path under Resources/.
        public static void Add(string path, Object asset) { assets[path] = asset; }
        public static T Load<T>(string path) where T : Object { return assets.TryGetValue(path, out Object o) ? o as T : null; }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
        }
    }
}
