// Stand-in for Unity's static services: Input, Time, Application, Random, Debug, PlayerPrefs,
// Resources, SystemInfo, scene loading and the small types that go with them.
using System;
using System.Collections.Generic;
using System.IO;
using StandIns;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        Mouse0
    }

    // Set by the player program: the pointer, and keys pressed for one frame.
    public static class Input
    {
        static bool mouse;
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouse;
        }

        public static bool GetKey(KeyCode key)
        {
            // Only Mouse0 reports true, and only while the pointer is held; every other key gives
            // false, unlike Unity, which reports any held key.
            return key == KeyCode.Mouse0 && mouse;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static void Press(Vector3 position)
        {
            mousePosition = position;
            mouse = true;
        }

        public static void Release()
        {
            mouse = false;
            down.Clear();
        }

        public static void KeyDown(KeyCode key)
        {
            down.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step here; in Unity, deltaTime is measured anew each frame.
        /// </summary>
        public static float deltaTime = 1f / 30;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public static class Application
    {
        public static int targetFrameRate = 30;

        public static bool isEditor
        {
            get { return false; }
        }

        public static void OpenURL(string url)
        {
            Engine.Print("url " + url);
        }

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.Quit = true;
        }
    }

    public static class Random
    {
        static readonly System.Random rnd = new System.Random();

        public static int Range(int min, int max)
        {
            return max > min ? rnd.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself never comes out, unlike Unity's float Range,
            // which includes max.
            return min + (float)rnd.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("log " + message);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "editor"; }
        }
    }

    // In memory, loaded from and saved to a plain text file (one "key<TAB>i|s<TAB>value" a line)
    // so that progress survives a restart as on a phone.
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> data = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;

        public static void Open(string path)
        {
            data.Clear();
            file = path;
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3)
                {
                    data[p[0]] = p[1] == "i" ? (object)int.Parse(p[2]) : p[2].Replace("\\n", "\n").Replace("\\\\", "\\");
                }
            }
        }

        public static IEnumerable<string> List()
        {
            foreach (KeyValuePair<string, object> kv in data)
            {
                yield return kv.Key + " = " + kv.Value;
            }
        }

        static void Save()
        {
            if (file == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in data)
            {
                string v = kv.Value is int ? kv.Value.ToString() : ((string)kv.Value).Replace("\\", "\\\\").Replace("\n", "\\n");
                lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + v);
            }
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            data[key] = value;
            // Each set writes the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the app quits.
            Save();
        }

        public static void SetString(string key, string value)
        {
            data[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return data.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            data.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Reads from the Resources folder of the build output.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only a .txt file becomes an asset, and always as a TextAsset whatever T asks for,
            // while Unity loads any asset type from Resources.
            return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Progress stands at 0.9 at once; the scene switches at the end of the frame in which
    // allowSceneActivation is set.
    public class AsyncOperation
    {
        internal string scene;
        public float progress = 0.9f;
        public bool allowSceneActivation = true;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.loading = new AsyncOperation { scene = sceneName };
            return Engine.loading;
        }
    }
}
