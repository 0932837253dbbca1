// Stand-in for the Unity engine (no registry serves it): the device (input, saved preferences,
// device id, network, sign-in, quality) and the assets. There is no renderer, no sound device and
// no network: the rendering and sound types keep what they were given, and WWW sends nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // The touch screen and the Xperia Play pad; the start sets what the player does.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0.0f;

        // True for the one step after a press.
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);

        // Stand-in only.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void PressButton(string buttonName) => pressed.Add(buttonName);

        public static void Reset()
        {
            axes.Clear();
            pressed.Clear();
        }

        internal static void EndStep() => pressed.Clear();
    }

    // Kept in a small file, so that a later run sees what an earlier one saved.
    public static class PlayerPrefs
    {
        public static string Path = "playerprefs.txt";

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;

        public static string GetString(string key, string defaultValue) => Read().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(Path, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        static Dictionary<string, string> Read()
        {
            return File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "this-device";
    }

    // Sign-in service: nobody is signed in.
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
    }

    public class LocalUser
    {
        public string id = string.Empty;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
    }

    public static class QualitySettings
    {
        public static int GetQualityLevel() => 3;
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }

    // The leaderboard server is not rebuilt: a request keeps its url and fields and is done at once.
    public class WWW
    {
        public static readonly List<WWW> Sent = new List<WWW>();

        public readonly string url;
        public readonly WWWForm form;

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
            Sent.Add(this);
        }

        public bool isDone => true;

        public string error => null;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Func<string, Object>> folders = new Dictionary<string, Func<string, Object>>();

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset))
            {
                return asset;
            }
            int slash = path.LastIndexOf('/');
            if (slash > 0 && folders.TryGetValue(path.Substring(0, slash), out Func<string, Object> make))
            {
                return assets[path] = make(path.Substring(slash + 1));
            }
            return null;
        }

        // Stand-in only: what the game's Resources folders hold; a folder of art by a placeholder.
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static void RegisterFolder(string folder, Func<string, Object> placeholder) => folders[folder] = placeholder;
    }

    public class GUIText : Behaviour
    {
        public string text;
    }

    public class Mesh : Object
    {
        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }
    }

    public class Texture2D : Object
    {
    }

    public class Material : Object
    {
        public readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetTexture(string propertyName, Texture2D texture) => textures[propertyName] = texture;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
}
