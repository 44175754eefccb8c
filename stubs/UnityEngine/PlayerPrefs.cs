// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, typed key/value settings kept in memory and saved to PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.json";

		// Each key holds an int or a string; a getter of another type sees the default.
		private static Dictionary<string, object> s_Values;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = Read();
				}
				return s_Values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? string.Empty;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		/// <summary>Clears the keys in memory; the file changes at the next Save.</summary>
		public static void DeleteAll()
		{
			Values.Clear();
		}

		/// <summary>Writes every key to the file.</summary>
		public static void Save()
		{
			JObject root = new JObject();
			foreach (KeyValuePair<string, object> entry in Values)
			{
				string type = entry.Value is int ? "int" : "string";
				root[entry.Key] = new JObject { { type, JToken.FromObject(entry.Value) } };
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, root.ToString());
		}

		/// <summary>Forgets the keys in memory; the next use reads the file again.</summary>
		internal static void Unload()
		{
			s_Values = null;
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		private static Dictionary<string, object> Read()
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
			{
				return values;
			}
			foreach (JProperty entry in JObject.Parse(File.ReadAllText(FilePath)).Properties())
			{
				JProperty typed = ((JObject)entry.Value).Properties().FirstOrDefault();
				if (typed == null)
				{
					continue;
				}
				values[entry.Name] = typed.Name == "int" ? (object)typed.Value.ToObject<int>() : typed.Value.ToObject<string>();
			}
			return values;
		}
	}
}
