// Stand-in of the Unity engine (not Unity's code): Resources.Load answers with a prefab that the start registered
// for that path, else a text file under Resources/ beside the program as a TextAsset, else blank placeholder art
// where the call asks for an art type or the path lies in a folder registered as art, else null as Unity does.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content;

		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}

		public override string ToString()
		{
			return content;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, Type> artFolders = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Type[] artTypes = { typeof(Texture), typeof(Texture2D), typeof(Material), typeof(AudioClip), typeof(Font), typeof(Mesh) };

		/// <summary>The folder the text assets are read from.</summary>
		public static string Folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void Reset()
		{
			assets.Clear();
			artFolders.Clear();
			loaded.Clear();
		}

		/// <summary>A prefab or asset that Load answers for this path.</summary>
		public static void Register(string path, Object asset)
		{
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		/// <summary>Paths under this folder are art: Load answers a blank placeholder of this type.</summary>
		public static void RegisterArt(string folder, Type type)
		{
			artFolders[folder.TrimEnd('/')] = type;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (assets.TryGetValue(path, out found) || loaded.TryGetValue(path, out found))
				return systemTypeInstance.IsInstanceOfType(found) ? found : null;
			string file = System.IO.Path.Combine(Folder, path + ".txt");
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
				found = new TextAsset(File.ReadAllText(file));
			else
			{
				Type art = Array.Find(artTypes, t => t == systemTypeInstance);
				int slash = path.LastIndexOf('/');
				if (art == null && slash > 0)
					artFolders.TryGetValue(path.Substring(0, slash), out art);
				if (art == null && artFolders.ContainsKey(path))
					art = artFolders[path];
				if (art == null || !systemTypeInstance.IsAssignableFrom(art))
					return null;
				found = (Object)Activator.CreateInstance(art);
			}
			found.name = path.Substring(path.LastIndexOf('/') + 1);
			loaded[path] = found;
			return found;
		}
	}
}
