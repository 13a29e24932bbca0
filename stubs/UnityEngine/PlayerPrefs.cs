// Stands in for the Unity engine (not to be had here): PlayerPrefs, kept in a small file so that they last from one start to the next.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.json");
        static readonly Dictionary<string, string> prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            // Writes the whole file on every change, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            Save();
        }

        public static string GetString(string key)
        {
            return prefs.TryGetValue(key, out string value) ? value : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static int GetInt(string key)
        {
            return prefs.TryGetValue(key, out string value) ? int.Parse(value) : 0;
        }

        public static void DeleteKey(string key)
        {
            prefs.Remove(key);
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }
}
