// Stand-in for Unity 4's engine, written from what Cognate's scripts call: PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Held in memory; Save writes them to $XDG_CONFIG_HOME (else ~/.config)/Cognate/playerprefs, read back at the next start.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath
		{
			get
			{
				string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
				if (string.IsNullOrEmpty(config))
					config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
				return Path.Combine(config, "Cognate", "playerprefs");
			}
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key) { int v; string s; return Prefs.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : 0; }
		public static string GetString(string key) { string s; return Prefs.TryGetValue(key, out s) ? s : ""; }
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Prefs)
				lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	/// <summary>Loads from the Resources folder beside the running program, by path without extension.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object found;
			if (loaded.TryGetValue(path, out found))
				return found;
			string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(basePath + ".txt") || File.Exists(basePath + ".xml"))
				found = new TextAsset { text = File.ReadAllText(File.Exists(basePath + ".txt") ? basePath + ".txt" : basePath + ".xml") };
			else if (File.Exists(basePath + ".png"))
			{
				byte[] png = File.ReadAllBytes(basePath + ".png");
				// Only width and height are read, from the PNG header's IHDR fields at bytes 16
				// and 20. The pixels are never loaded, unlike Unity, which loads the image.
				found = new Texture2D(BigEndian(png, 16), BigEndian(png, 20));
			}
			else if (File.Exists(basePath + ".ttf") || File.Exists(basePath + ".otf"))
				found = new Font();
			else
				return null;
			found.name = Path.GetFileName(path);
			loaded[path] = found;
			return found;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}
