// Stand-in for Unity's Resources, TextAsset and AudioClip: Load reads the Resources folder copied beside the program.
// A text file of that name (any extension) gives a TextAsset; anything else gives null (no sounds or art ship here).
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] content;

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(content); }
        }

        public byte[] bytes
        {
            get { return content; }
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, System.Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            return new TextAsset { name = Path.GetFileName(path), content = File.ReadAllBytes(file) };
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { loaded = Load(path, typeof(T)) };
        }

        /// Nothing is held, so nothing is freed.
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
