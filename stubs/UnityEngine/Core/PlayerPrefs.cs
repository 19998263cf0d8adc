// Stand-in of the Unity engine (not Unity's code): PlayerPrefs kept in a plain text file, one "type key=value" a line,
// written at each change so that progress lasts between runs. The start or a test chooses the file (Path).
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		/// <summary>The file the prefs live in; setting it loads that file (none: empty prefs).</summary>
		public static string Path
		{
			get { return path; }
			set
			{
				path = value;
				values.Clear();
				if (path == null || !File.Exists(path))
					return;
				foreach (string line in File.ReadAllLines(path))
				{
					int space = line.IndexOf(' '), eq = line.IndexOf('=');
					if (space < 0 || eq < space)
						continue;
					string type = line.Substring(0, space);
					string key = Unescape(line.Substring(space + 1, eq - space - 1));
					string text = Unescape(line.Substring(eq + 1));
					if (type == "int")
						values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (type == "float")
						values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else
						values[key] = text;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e");
		}

		static string Unescape(string s)
		{
			return s.Replace("\\e", "=").Replace("\\n", "\n").Replace("\\\\", "\\");
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			Save();
		}

		/// <summary>
		/// With no Path this does nothing and the prefs last only in memory; Unity's Save writes to
		/// the platform's own store instead of a text file.
		/// </summary>
		public static void Save()
		{
			if (path == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(type + " " + Escape(kv.Key) + "=" + Escape(text));
			}
			File.WriteAllLines(path, lines);
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
	}
}
