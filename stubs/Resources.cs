// Stand-in for the engine's Resources and its asset types (TextAsset, Sprite): loads files under
// Application.dataPath/Resources by path without extension, each loaded once (.prefab -> template GameObject,
// .txt/.json -> TextAsset, .png -> Sprite, .wav -> AudioClip), read again when the file changes; null when missing.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public class Sprite : Object { }

    public static class Resources
    {
        static readonly (string ext, Type type)[] kinds =
        {
            (".prefab", typeof(GameObject)), (".txt", typeof(TextAsset)), (".json", typeof(TextAsset)),
            (".png", typeof(Sprite)), (".wav", typeof(AudioClip)),
        };
        static readonly Dictionary<string, (DateTime stamp, Object asset)> cache = new Dictionary<string, (DateTime, Object)>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            foreach (var (ext, type) in kinds)
            {
                string file = Path.Combine(root, path + ext);
                if (!systemTypeInstance.IsAssignableFrom(type) || !File.Exists(file)) continue;
                DateTime stamp = File.GetLastWriteTimeUtc(file);
                if (!cache.TryGetValue(file, out var hit) || hit.stamp != stamp) cache[file] = hit = (stamp, Read(file, ext, path));
                return hit.asset;
            }
            return null;
        }

        static Object Read(string file, string ext, string path)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (ext)
            {
                case ".prefab": return PrefabLoader.Parse(File.ReadAllText(file), path);
                // This Sprite holds only the file's name and no image data, unlike Unity, whose
                // Sprite carries a texture, rect and size.
                case ".png": return new Sprite { name = name };
                case ".wav": return AudioClip.FromWav(file);
                default: return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
        }

        internal static void Clear() => cache.Clear();
    }
}
