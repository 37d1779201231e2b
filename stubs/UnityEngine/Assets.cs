// Stand-in for the Unity engine: Resources, asset bundles fetched by WWW, PlayerPrefs and the
// player itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>A TextAsset from Resources/path.* (any ending but .prefab) or a prefab from
        /// Resources/path.prefab; null when missing.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(file);
            if (systemTypeInstance == typeof(TextAsset))
            {
                if (!Directory.Exists(dir)) return null;
                foreach (string f in Directory.GetFiles(dir, Path.GetFileName(file) + ".*"))
                    if (Path.GetExtension(f) != ".prefab") return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(f) };
                return null;
            }
            GameObject prefab;
            if (!prefabs.TryGetValue(path, out prefab) && File.Exists(file + ".prefab"))
                prefabs[path] = prefab = Scene.BuildPrefab(File.ReadAllText(file + ".prefab"), Path.GetFileName(path));
            return prefab;
        }

        /// <summary>
        /// Frees nothing in this stub, while Unity unloads the assets nothing uses.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class AssetBundle : Object
    {
        internal string text;

        public Object Load(string name) { return Scene.BuildPrefab(text, name); }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public string error;
        public AssetBundle assetBundle;

        /// <summary>Fetches an http:// or file:// url; a failed fetch leaves its reason in error and no bundle.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored here, nothing is cached and the fetch blocks until it ends,
            // while Unity's call returns at once and loads over later frames.
            WWW www = new WWW();
            try
            {
                string text = url.StartsWith("file://") ? File.ReadAllText(new Uri(url).LocalPath) : http.GetStringAsync(url).Result;
                www.assetBundle = new AssetBundle { text = text };
            }
            catch (Exception e)
            {
                www.error = e.GetBaseException().Message;
            }
            return www;
        }

        public void Dispose() { assetBundle = null; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return prefs;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
    }

    public static class Application
    {
        /// <summary>The program's folder, where Resources/ is.</summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        /// <summary>
        /// Only writes PlayerPrefs in this stub; Unity also ends the player.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); }

        /// <summary>The host's member: runs count frames, or with untilIdle stops earlier once no
        /// coroutine is waiting. Returns the frames run.</summary>
        public static int RunFrames(int count, bool untilIdle = false) { return Scene.RunFrames(count, untilIdle); }
    }
}
