// Stand-in for Unity's Resources, TextAsset and AudioClip: Load reads the Resources folder copied beside the program.
// A sound file of that name (.wav) gives an AudioClip named as the file, any other file a TextAsset; no file gives null.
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
            Object loaded = Path.GetExtension(file) == ".wav" ? new AudioClip() : new TextAsset { content = File.ReadAllBytes(file) };
            loaded.name = Path.GetFileName(path);
            return systemTypeInstance.IsInstanceOfType(loaded) ? loaded : null;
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
