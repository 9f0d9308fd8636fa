// Stand-ins for Unity's asset bundles, TextAsset and Resources. A bundle file is a zip archive, one entry an asset,
// named by its file name (folders inside the archive are ignored): "<Name>.prefab.json" is the prefab <Name>
// (a GameObject, see Prefab), "AssetBundleManifest.json" ({"bundle": ["dependency", ...]}) is the
// AssetBundleManifest, any other entry is a TextAsset found by its whole name or by its name without the last
// extension ("constant.json.txt", "Assembly-CSharp.bytes"), except "<Name>.asset", a ScriptableObject (see Prefab.LoadAsset).
// Loads complete at once.
// Resources.Load reads the folder Resources.rootPath (default: env UNITY_RESOURCES_PATH) the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> deps = new(StringComparer.OrdinalIgnoreCase);

        internal AssetBundleManifest(string json)
        {
            name = "AssetBundleManifest";
            foreach (var p in JObject.Parse(json).Properties()) deps[p.Name] = p.Value.ToObject<string[]>();
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            var all = new List<string>();
            var todo = new Queue<string>(new[] { assetBundleName });
            while (todo.Count > 0)
                if (deps.TryGetValue(todo.Dequeue(), out var direct))
                    foreach (var d in direct)
                        if (!all.Contains(d) && d != assetBundleName) { all.Add(d); todo.Enqueue(d); }
            return all.ToArray();
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public sealed class AssetBundle : Object
    {
        internal const string PrefabSuffix = ".prefab.json", ManifestEntry = "AssetBundleManifest.json";
        readonly Dictionary<string, byte[]> entries = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new(StringComparer.OrdinalIgnoreCase);

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => Open(path, () => File.OpenRead(path));

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => Open("memory", () => new MemoryStream(binary));

        static AssetBundleCreateRequest Open(string source, Func<Stream> open)
        {
            AssetBundle bundle = null;
            try
            {
                using var zip = new ZipArchive(open(), ZipArchiveMode.Read);
                bundle = new AssetBundle { name = Path.GetFileName(source) };
                foreach (var e in zip.Entries)
                {
                    if (e.Name.Length == 0) continue;
                    using var s = e.Open();
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    bundle.entries[e.Name] = ms.ToArray();
                }
            }
            catch (Exception) { Debug.LogError("Unable to open archive file: " + source); bundle = null; }
            return new AssetBundleCreateRequest { assetBundle = bundle, isDone = true, progress = 1f };
        }

        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));

        public AssetBundleRequest LoadAssetAsync(string name, Type type) =>
            new AssetBundleRequest { asset = m_destroyed ? null : Load(name, type ?? typeof(Object)), isDone = true, progress = 1f };

        Object Load(string name, Type type)
        {
            var key = Candidates(name, entries.Keys).FirstOrDefault(k => type.IsAssignableFrom(KindOf(k)));
            if (key == null) return null;
            if (loaded.TryGetValue(key, out var asset) && asset) return asset;
            return loaded[key] = Build(key, entries[key]);
        }

        internal static IEnumerable<string> Candidates(string name, IEnumerable<string> keys)
        {
            var all = keys.ToList();
            foreach (var k in all) if (k.Equals(name + PrefabSuffix, StringComparison.OrdinalIgnoreCase)) yield return k;
            foreach (var k in all) if (k.Equals(name, StringComparison.OrdinalIgnoreCase)) yield return k;
            foreach (var k in all) if (Path.GetFileNameWithoutExtension(k).Equals(name, StringComparison.OrdinalIgnoreCase)) yield return k;
        }

        internal static Type KindOf(string key) =>
            key.EndsWith(PrefabSuffix, StringComparison.OrdinalIgnoreCase) ? typeof(GameObject)
            : key.Equals(ManifestEntry, StringComparison.OrdinalIgnoreCase) ? typeof(AssetBundleManifest)
            : key.EndsWith(".asset", StringComparison.OrdinalIgnoreCase) ? typeof(ScriptableObject) : typeof(TextAsset);

        internal static Object Build(string key, byte[] data)
        {
            var kind = KindOf(key);
            if (kind == typeof(GameObject)) return Prefab.Load(Encoding.UTF8.GetString(data).TrimStart('\uFEFF'));
            if (kind == typeof(AssetBundleManifest)) return new AssetBundleManifest(Encoding.UTF8.GetString(data).TrimStart('\uFEFF'));
            if (kind == typeof(ScriptableObject)) return Prefab.LoadAsset(Encoding.UTF8.GetString(data).TrimStart('\uFEFF'));
            return new TextAsset(Path.GetFileNameWithoutExtension(key), data);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var asset in loaded.Values) DestroyImmediate(asset);
            loaded.Clear();
            DestroyImmediate(this);
        }
    }

    public static class Resources
    {
        static string root;
        static readonly Dictionary<string, Object> loaded = new();

        public static string rootPath
        {
            get => root ?? Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
            set => root = value;
        }

        public static Object Load(string path)
        {
            var dir = Path.Combine(rootPath ?? "", Path.GetDirectoryName(path) ?? "");
            if (string.IsNullOrEmpty(rootPath) || !Directory.Exists(dir)) return null;
            // Because Candidates also tries the whole file name, a path given with its extension
            // still matches here. Unity's Resources.Load expects the path without an extension.
            var key = AssetBundle.Candidates(Path.GetFileName(path), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal)).FirstOrDefault();
            if (key == null) return null;
            var file = Path.Combine(dir, key);
            if (loaded.TryGetValue(file, out var asset) && asset) return asset;
            return loaded[file] = AssetBundle.Build(key, File.ReadAllBytes(file));
        }
    }
}
