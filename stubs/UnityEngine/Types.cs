// Stand-in for the Unity engine (UnityEngine): value types, time, random numbers, logging, input,
// PlayerPrefs kept in a plain file, and silent audio and blank sprites as placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);

        public static Color HSVToRGB(float H, float S, float V)
        {
            float h = H * 6, f = h - (float)Math.Floor(h);
            float p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
            switch (((int)Math.Floor(h) % 6 + 6) % 6)
            {
                case 0: return new Color(V, t, p);
                case 1: return new Color(q, V, p);
                case 2: return new Color(p, V, t);
                case 3: return new Color(p, q, V);
                case 4: return new Color(t, p, V);
                default: return new Color(V, p, q);
            }
        }

        public override string ToString()
        {
            // Unity's Color.ToString gives an RGBA(...) string of four decimal numbers; this stub
            // gives a hex #RRGGBB string and drops alpha, so white gives #FFFFFF.
            return "#" + string.Concat(new[] { r, g, b }.Select(c => ((int)Math.Round(c * 255)).ToString("X2")));
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>The int overload excludes max.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned here, while Unity's float
            // Range can return max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    /// <summary>Logs go to standard error, not the screen.</summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>Prints the address; there is no browser or network here.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    /// <summary>Saved preferences, kept in the plain file FilePath (host-set) when Save is called.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sudoku", "playerprefs.json");

        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values = null;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(filePath))
                    {
                        foreach (var item in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath)))
                        {
                            string text = item.Value.Substring(2);
                            values[item.Key] = item.Value[0] == 'i' ? int.Parse(text, CultureInfo.InvariantCulture)
                                : item.Value[0] == 'f' ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
                        }
                    }
                }
                return values;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object value) && value is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonSerializer.Serialize(Values.ToDictionary(v => v.Key, v =>
                (v.Value is int ? "i:" : v.Value is float ? "f:" : "s:") + Convert.ToString(v.Value, CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>A silent placeholder clip of the given length in seconds.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>A blank placeholder image.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>Plays nothing; isPlaying stays true until the clip's length has passed, unless looping.</summary>
    public class AudioSource : Behaviour
    {
        float playedTime;

        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play starts here even on a disabled or inactive source and disabling does not stop it,
        /// whereas Unity will not play a disabled source and stops one when it is disabled.
        /// </summary>
        public void Play()
        {
            isPlaying = clip != null;
            playedTime = 0;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void Tick(float deltaTime)
        {
            playedTime += deltaTime;
            if (isPlaying && !loop && playedTime >= clip.length)
            {
                isPlaying = false;
            }
        }
    }
}
