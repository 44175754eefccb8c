/*
 * Loads JSON text assets from Resources under Data/ and deserializes them with FFJson, naming
 * files after the requested type. Single loads return default(T), which is null for classes, when
 * the asset is missing. Each TextAsset is unloaded right after it is parsed.
 */
using FFJson;

namespace Data {
	public static class Storage {
		private const string dataPath = "Data/";
		private const string extension = ".txt";
		
		/// <summary>
		/// Loads Data/&lt;Type&gt; from Resources without an extension; returns default(T) when the
		/// asset is missing.
		/// </summary>
		public static T Get<T>() where T : new() {
			return Load<T>(GetPath<T>());
		}
		
		/// <summary>
		/// Loads Data/&lt;filename&gt; from Resources without an extension; returns default(T) when
		/// the asset is missing.
		/// </summary>
		public static T Get<T>(string filename) where T : new() {
			return Load<T>(dataPath + filename);
		}
		
		public static T Get<T>(int id) where T : new() {
			// Example: Get<Level>(3) loads "Data/Level/Level3"; Resources paths take no extension,
			// hence false.
			return Load<T>(GetPath<T>(id, false));
		}
		
		public static T[] GetAll<T>() where T : new() {
			string path = GetPath<T>();
			// Loads every TextAsset in the Data/<Type> folder; when none are found, the result is
			// an empty array.
			var textAssets = UnityEngine.Resources.LoadAll<UnityEngine.TextAsset>(path);
			
			T[] data = new T[textAssets.Length];
			for (int i = 0; i < textAssets.Length; i++) {
				data[i] = Json.Deserialize<T>(textAssets[i].text);
				UnityEngine.Resources.UnloadAsset(textAssets[i]);
			}
			return data;
		}
		
		private static T Load<T>(string path) where T : new() {
			var textAsset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(path);
			
			T data = default(T);
			if (textAsset != null) {
				data = Json.Deserialize<T>(textAsset.text);
				UnityEngine.Resources.UnloadAsset(textAsset);
			}
			return data;
		}
		
		private static string GetPath<T>() {
			return dataPath + typeof(T).Name;
		}
		
		/// <summary>
		/// With includeExtension true the path ends in .txt, which suits file-system paths such as
		/// GetAbsolutePath's but not Resources loads.
		/// </summary>
		private static string GetPath<T>(int id, bool includeExtension = true) {
			string name = typeof(T).Name;
			string path = dataPath + name + "/" + name + id.ToString();
			if (includeExtension) {
				path += extension;
			}
			return path;
		}
		
		private static string GetAbsolutePath<T>(int id) {
			string localPath = GetPath<T>(id, true);
			return UnityEngine.Application.dataPath +  "/Resources/" + localPath;
		}
	}
}
