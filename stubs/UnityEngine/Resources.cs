// Stand-in for the Unity engine: UnityEngine.Resources, assets by path: what the host registered (EngineHost.RegisterPrefab), else text files under <program folder>/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] s_TextExtensions = { ".txt", ".json" };

		/// <summary>
		/// The asset registered under the path (for a prefab and a component type: that component of it), else a
		/// fresh TextAsset of Resources/&lt;path&gt;.txt or .json; null when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			path = Normalize(path);
			Object asset;
			if (EngineHost.s_Assets.TryGetValue(path, out asset))
			{
				T found = AsType<T>(asset);
				if (found != null)
				{
					return found;
				}
			}
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string extension in s_TextExtensions)
				{
					string file = Path.Combine(ResourcesFolder, path + extension);
					if (File.Exists(file))
					{
						return (T)(Object)ReadText(file);
					}
				}
			}
			return null;
		}

		/// <summary>The text assets in the folder and its subfolders, plus the assets registered below it, sorted by path (ordinal).</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			path = Normalize(path);
			SortedDictionary<string, T> found = new SortedDictionary<string, T>(StringComparer.Ordinal);
			string folder = Path.Combine(ResourcesFolder, path);
			if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					if (s_TextExtensions.Contains(Path.GetExtension(file)))
					{
						string relative = Path.GetRelativePath(folder, file).Replace('\\', '/');
						found[relative.Substring(0, relative.Length - Path.GetExtension(file).Length)] = (T)(Object)ReadText(file);
					}
				}
			}
			string prefix = path.Length > 0 ? path + "/" : string.Empty;
			foreach (KeyValuePair<string, Object> entry in EngineHost.s_Assets)
			{
				T asset = entry.Key.StartsWith(prefix, StringComparison.Ordinal) ? AsType<T>(entry.Value) : null;
				if (asset != null)
				{
					found[entry.Key.Substring(prefix.Length)] = asset;
				}
			}
			return found.Values.ToArray();
		}

		/// <summary>A text asset read from a file is released (it is null from then on; Load reads the file again); registered assets stay.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			TextAsset text = assetToUnload as TextAsset;
			if (text != null && text.m_FromFile)
			{
				text.m_Destroyed = true;
			}
		}

		/// <summary>Nothing to free in the stand-in; the operation is done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		private static string ResourcesFolder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		internal static string Normalize(string path)
		{
			return (path ?? string.Empty).Replace('\\', '/').Trim('/');
		}

		private static T AsType<T>(Object asset) where T : Object
		{
			if (asset == null)
			{
				return null;
			}
			if (asset is T)
			{
				return (T)asset;
			}
			GameObject go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent<T>() : null;
		}

		private static TextAsset ReadText(string file)
		{
			TextAsset asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			asset.m_FromFile = true;
			return asset;
		}
	}
}
