// Replacement for the FFJson library: resolves "$type" names such as "Data.ConsumableTraps" in the loaded assemblies.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace FFJson
{
	/// <summary>
	/// A full type name is looked up in every loaded assembly (the named one first, when given); a
	/// bare class name must match exactly one loaded type, preferring the game's assembly "Game".
	/// </summary>
	internal class ShortTypeNameBinder : ISerializationBinder
	{
		private const string gameAssembly = "Game";

		private readonly ConcurrentDictionary<string, Type> cache = new ConcurrentDictionary<string, Type>();

		public Type BindToType(string assemblyName, string typeName)
		{
			return cache.GetOrAdd(assemblyName + "|" + typeName, key => Resolve(assemblyName, typeName));
		}

		public void BindToName(Type serializedType, out string assemblyName, out string typeName)
		{
			assemblyName = null;
			typeName = serializedType.FullName;
		}

		private static Type Resolve(string assemblyName, string typeName)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

			if (!string.IsNullOrEmpty(assemblyName))
			{
				foreach (Assembly assembly in assemblies)
				{
					if (assembly.GetName().Name != assemblyName)
					{
						continue;
					}
					Type named = assembly.GetType(typeName);
					if (named != null)
					{
						return named;
					}
				}
			}

			foreach (Assembly assembly in assemblies)
			{
				Type full = assembly.GetType(typeName);
				if (full != null)
				{
					return full;
				}
			}

			var matches = new List<Type>();
			foreach (Assembly assembly in assemblies)
			{
				foreach (Type type in LoadableTypes(assembly))
				{
					if (type.Name == typeName)
					{
						matches.Add(type);
					}
				}
			}
			if (matches.Count == 0)
			{
				throw new JsonSerializationException("FFJson: no loaded type is named '" + typeName + "'.");
			}
			if (matches.Count > 1)
			{
				matches.RemoveAll(type => type.Assembly.GetName().Name != gameAssembly);
			}
			if (matches.Count != 1)
			{
				throw new JsonSerializationException("FFJson: the type name '" + typeName + "' is ambiguous; write the full name.");
			}
			return matches[0];
		}

		private static Type[] LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return Array.FindAll(e.Types, type => type != null);
			}
		}
	}
}
