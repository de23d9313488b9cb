// Stand-in for the Unity engine (UnityEngine): assets read from plain folders. Resources/ and
// StreamingAssets/ sit under Application.dataPath; an asset bundle is a folder of such files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    internal static class Assets
    {
        internal static readonly Dictionary<string, object> cache = new Dictionary<string, object>();

        // The file in folder whose name without extension is name, read as type; null when missing.
        internal static object Load(string folder, string name, Type type)
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(name) ?? string.Empty);
            string file = Path.GetFileName(name);
            if (!Directory.Exists(dir)) return null;
            string[] extensions = Extensions(type);
            string path = Directory.GetFiles(dir, file + ".*")
                .FirstOrDefault(p => Path.GetFileNameWithoutExtension(p) == file && (extensions == null || extensions.Contains(Path.GetExtension(p).ToLowerInvariant())));
            if (path == null) return null;
            string key = path + "|" + (typeof(Component).IsAssignableFrom(type) ? "prefab" : type.Name);
            if (!cache.TryGetValue(key, out object asset))
            {
                asset = Read(path, type, file);
                cache[key] = asset;
            }
            return asset is GameObject root && typeof(Component).IsAssignableFrom(type) ? root.GetComponent(type) : asset;
        }

        /// <summary>
        /// Only these extensions are searched. An AudioClip kept as .mp3 or .ogg loads as null
        /// here, whereas Unity imports those formats.
        /// </summary>
        private static string[] Extensions(Type type)
        {
            if (type == typeof(TextAsset)) return new[] { ".csv", ".txt", ".json", ".bytes" };
            if (type == typeof(AudioClip)) return new[] { ".wav" };
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return new[] { ".prefab" };
            return null;
        }

        private static object Read(string path, Type type, string name)
        {
            byte[] bytes = File.ReadAllBytes(path);
            if (type == typeof(TextAsset)) return new TextAsset(bytes) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name, length = WavLength(bytes) };
            if (type == typeof(AssetBundleManifest)) return new AssetBundleManifest(Encoding.UTF8.GetString(bytes)) { name = name };
            return Prefab(Encoding.UTF8.GetString(bytes), name);
        }

        private static float WavLength(byte[] wav)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(wav, i + 16);
                if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0;
                i += 8 + size + (size & 1);
            }
            return 0;
        }

        // One line an object: its path from the root ("." is the root), then its components by type
        // name, each followed by its arguments.
        private static GameObject Prefab(string text, string name)
        {
            GameObject root = new GameObject(name, true);
            foreach (string line in text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                GameObject go = root;
                if (tokens[0] != ".")
                {
                    foreach (string part in tokens[0].Split('/'))
                    {
                        Transform child = go.transform.Find(part);
                        if (child == null)
                        {
                            child = new GameObject(part, true).transform;
                            child.Attach(go.transform, false);
                        }
                        go = child.gameObject;
                    }
                }
                Component current = null;
                List<string> args = new List<string>();
                foreach (string token in tokens.Skip(1).Concat(new[] { "|" }))
                {
                    Type componentType = token == "|" ? null : ComponentType(token);
                    if (componentType == null && token != "|")
                    {
                        args.Add(token);
                        continue;
                    }
                    if (current != null) current.Configure(args.ToArray());
                    args.Clear();
                    if (componentType != null) current = go.AddComponent(componentType);
                }
            }
            return root;
        }

        private static Type ComponentType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Assets.Load(Path.Combine(Application.dataPath, "Resources"), path, typeof(T)) as T;
        }

        /// <summary>
        /// The body is empty and every asset read stays in the cache, whereas Unity frees assets
        /// that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// depth is ignored and no memory is allocated, whereas Unity's RenderTexture keeps its
        /// depth-buffer bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            name = "RenderTexture";
        }
    }

    public class Sprite : Object
    {
    }

    public class AssetBundle : Object
    {
        private string _folder;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.Log("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { _folder = path, name = Path.GetFileName(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Assets.Load(_folder, name, typeof(T)) as T;
        }

        /// <summary>
        /// unloadAllLoadedObjects is ignored and assets already loaded stay usable, whereas Unity
        /// destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }

    // The manifest is text: one line a bundle, "bundle: dependency dependency".
    public class AssetBundleManifest : Object
    {
        private readonly Dictionary<string, string[]> _dependencies = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (string line in text.Split('\n').Where(l => l.Contains(":")))
            {
                string[] parts = line.Split(new[] { ':' }, 2);
                _dependencies[parts[0].Trim()] = parts[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            return _dependencies.TryGetValue(assetBundleName, out string[] found) ? found.ToArray() : new string[0];
        }
    }

    // Reads file URLs from disk; a request is done from the frame after it was made.
    public class WWW : IDisposable
    {
        private readonly int _frame;
        private readonly string _error;

        /// <summary>
        /// Only file: URLs are read, and they are read at once. Unity's WWW also fetches http and
        /// https and loads in the background.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            _frame = Time.frameCount;
            string path = url.StartsWith("file:") ? "/" + url.Substring(5).TrimStart('/') : null;
            if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
            else _error = "Couldn't open file " + (path ?? url);
        }

        public string url { get; private set; }

        public bool isDone { get { return Time.frameCount > _frame; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public string error { get { return isDone ? _error : null; } }

        public byte[] bytes { get; private set; }

        /// <summary>
        /// No pixels are decoded; only width and height are read from a PNG or JPEG header, whereas
        /// Unity decodes the image.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                int w = 8, h = 8;
                if (bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
                {
                    w = BigEndian(bytes, 16, 4);
                    h = BigEndian(bytes, 20, 4);
                }
                else if (bytes != null && bytes.Length > 4 && bytes[0] == 0xFF && bytes[1] == 0xD8)
                {
                    for (int i = 2; i + 9 < bytes.Length && bytes[i] == 0xFF; i += 2 + BigEndian(bytes, i + 2, 2))
                    {
                        if (bytes[i + 1] >= 0xC0 && bytes[i + 1] <= 0xC2)
                        {
                            h = BigEndian(bytes, i + 5, 2);
                            w = BigEndian(bytes, i + 7, 2);
                            break;
                        }
                    }
                }
                return new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(url) };
            }
        }

        private static int BigEndian(byte[] b, int offset, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++) value = value << 8 | b[offset + i];
            return value;
        }

        public void Dispose()
        {
            bytes = null;
        }
    }
}
