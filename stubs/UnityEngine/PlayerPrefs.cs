// Stand-in for Unity's PlayerPrefs, not Unity: the values last from one run to the next in a plain file, a line each
// (key, type, value); path can point elsewhere.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "PlayerPrefs.txt");
		private static Dictionary<string, object> values;
		private static string loadedFrom;

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		// A key kept as another type gives the default.
		private static T Get<T>(string key, T defaultValue) {
			object value;
			return Values().TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		/// <summary>
		/// Each set rewrites the whole file at once in this stub, while Unity keeps changes in
		/// memory until PlayerPrefs.Save or a normal quit.
		/// </summary>
		private static void Set(string key, object value) {
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value.GetType().Name + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllLines(path, lines);
		}

		private static Dictionary<string, object> Values() {
			if (values != null && loadedFrom == path) return values;
			values = new Dictionary<string, object>();
			loadedFrom = path;
			if (!File.Exists(path)) return values;
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t', 3);
				if (parts[1] == "Int32") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[1] == "Single") values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else values[parts[0]] = parts[2];
			}
			return values;
		}
	}
}
