// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file named by GAME_PREFS_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store store;

		private static string FilePath
		{
			get
			{
				// Prefs live in a JSON file named by GAME_PREFS_FILE, or playerprefs.json in the
				// working directory, instead of Unity's per-platform store.
				string path = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
				return string.IsNullOrEmpty(path) ? "playerprefs.json" : path;
			}
		}

		private static Store Loaded
		{
			get
			{
				if (store == null)
				{
					// A missing or empty file is a new, empty store.
					string text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty;
					store = text.Trim().Length > 0 ? JsonSerializer.Deserialize<Store>(text) : new Store();
				}
				return store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Loaded.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Loaded.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Loaded.strings.Remove(key);
			Loaded.ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Loaded.ints.Remove(key);
			Loaded.strings[key] = value;
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Loaded, new JsonSerializerOptions { WriteIndented = true }));
		}

		internal static void Unload()
		{
			store = null;
		}
	}
}
