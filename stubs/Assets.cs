// Stand-in for the Unity engine's audio and asset loading: AudioSource, AudioClip, Resources, WWW and
// AssetBundle. Not Unity: nothing is decoded or heard; only the members that src/ calls.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        private float _volume = 1;

        public AudioClip clip { get; set; }

        // Kept within 0 and 1, as the engine keeps it.
        public float volume
        {
            get => _volume;
            set => _volume = Math.Clamp(value, 0f, 1f);
        }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;
    }

    public static class Resources
    {
        private static readonly string[] Audio = { ".wav", ".ogg", ".mp3", ".aif", ".aiff" };

        // Reads the file of that name, whatever its extension, from the Resources folder beside the program.
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Asset(file);
        }

        // An audio file is an AudioClip, named after the file without its extension.
        internal static Object Asset(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            return Audio.Contains(Path.GetExtension(file).ToLowerInvariant()) ? new AudioClip { name = name } : new Object { name = name };
        }
    }

    // A bundle file is a zip archive whose entries are its assets.
    public class AssetBundle : Object
    {
        private readonly string[] _entries;

        internal AssetBundle(string file)
        {
            using ZipArchive zip = ZipFile.OpenRead(file);
            _entries = zip.Entries.Select(e => e.FullName).ToArray();
        }

        // Unloading leaves the bundle destroyed.
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;

        public Object LoadAsset(string name)
        {
            string entry = _entries.FirstOrDefault(e => Path.ChangeExtension(e, null) == name);
            return entry == null ? null : Resources.Asset(entry);
        }
    }

    // Takes file URLs ("file://" and an absolute path) only. As in the engine, the load ends on another
    // thread some time after the WWW is made; until isDone, error is null and there is no asset.
    public class WWW : IDisposable
    {
        private readonly string _path;
        private readonly Task _load;
        private AudioClip _clip;
        private AssetBundle _bundle;

        public WWW(string url)
        {
            _path = Uri.UnescapeDataString(url.StartsWith("file://") ? url.Substring("file://".Length) : url);
            _load = Task.Delay(50);
        }

        public bool isDone => _load.IsCompleted;

        public string error => !isDone || File.Exists(_path) ? null : "Couldn't open file " + _path;

        public AudioClip audioClip => GetAudioClip(false);

        public AssetBundle assetBundle => _bundle ??= isDone && error == null ? new AssetBundle(_path) : null;

        public AudioClip GetAudioClip(bool threeD) => _clip ??= isDone && error == null ? (AudioClip)Resources.Asset(_path) : null;

        public void Dispose() { }
    }
}
