/*
 * Stand-in of the Unity engine for running the game's scripts outside it: audio, resources, files,
 * saved preferences and scene switching. There is no sound device: an audio source records what it
 * plays. There is no desktop: OpenURL prints the URL.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // A WAV file's clip, its length read from the header; null for any other file.
        internal static AudioClip FromWav(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                Func<string> id = () => Encoding.ASCII.GetString(reader.ReadBytes(4));
                if (id() != "RIFF" || reader.ReadBytes(4).Length < 4 || id() != "WAVE")
                {
                    return null;
                }
                int byteRate = 0;
                while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
                {
                    string chunk = id();
                    int size = reader.ReadInt32();
                    if (chunk == "data" && byteRate > 0)
                    {
                        return new AudioClip { name = Path.GetFileNameWithoutExtension(path), length = (float)size / byteRate };
                    }
                    if (chunk == "fmt " && size >= 16)
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadInt32();
                        size -= 12;
                    }
                    reader.ReadBytes(size + size % 2);
                }
                return null;
            }
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        // The host's.
        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only marks the source as playing, and nothing sets it back. Unlike Unity, where
        /// isPlaying turns false once playback ends, it stays true here.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "audio {0} volume {1:0.##}{2}", clip?.name ?? "(no clip)", volume, isPlaying ? " playing" : "");
        }
    }

    public static class Resources
    {
        // Every file in the program folder's Resources/<path>.
        public static Object[] LoadAll(string path)
        {
            // This reads a folder on disk beside the program, while Unity loads assets built into
            // the player. Only WAV files become AudioClips here; any other file becomes a plain
            // Object with just a name.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
            {
                return new Object[0];
            }
            return Directory.GetFiles(folder).OrderBy(f => f)
                .Select(f => AudioClip.FromWav(f) ?? new Object { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PongPong");

        // Settable, so that tests and tries can use a folder of their own; the preferences are read
        // again from the new folder.
        public static string persistentDataPath
        {
            get => dataPath;
            set
            {
                dataPath = value;
                PlayerPrefs.values = null;
            }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitCalled = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open " + url);
        }
    }

    public static class PlayerPrefs
    {
        // Ints and floats are kept apart, each under "int " or "float " and its key.
        internal static Dictionary<string, string> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Values["int " + key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue("int " + key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values["float " + key] = value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue("float " + key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Carried out at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly string path;
        internal AudioClip clip;

        internal UnityWebRequest(string path)
        {
            this.path = path;
        }

        public bool isNetworkError => error != null;

        /// <summary>
        /// This is always false in this stub, whereas Unity sets it for HTTP error responses. A
        /// missing or non-WAV file shows up only as a network error.
        /// </summary>
        public bool isHttpError => false;

        public string error { get; private set; }

        // Reads the file at once.
        public AsyncOperation SendWebRequest()
        {
            if (!File.Exists(path))
            {
                error = "File not found: " + path;
            }
            else if ((clip = AudioClip.FromWav(path)) == null)
            {
                error = "Not a RIFF/WAVE audio file: " + path;
            }
            return new AsyncOperation { isDone = true };
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri);
        }
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www)
        {
            return www.clip;
        }
    }
}
