// Replacement for the FFJson library: picks the members Unity would serialize (fields only) for Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace FFJson
{
	internal class UnityFieldContractResolver : DefaultContractResolver
	{
		/// <summary>
		/// Public fields and [SerializeField] non-public fields of the type and its bases, most
		/// derived first; a name already taken by a derived class hides the base field.
		/// </summary>
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			var members = new List<MemberInfo>();
			var names = new HashSet<string>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(flags))
				{
					if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (!field.IsPublic && !field.IsDefined(typeof(UnityEngine.SerializeField), true))
					{
						continue;
					}
					if (!names.Add(field.Name))
					{
						continue;
					}
					members.Add(field);
				}
			}
			return members;
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = true;
			property.Writable = true;
			property.Ignored = false;
			// Unity replaces a list from the data instead of appending to the one the constructor made.
			Type type = property.PropertyType;
			if (!type.IsArray && typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string))
			{
				property.ObjectCreationHandling = ObjectCreationHandling.Replace;
			}
			return property;
		}
	}
}
