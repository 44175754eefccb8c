// Replacement for the FFJson library: reads JSON into the game's data classes through Newtonsoft.Json, by Unity's serialization rules.
//
// Rules: the fields Unity would serialize are read (public fields, and non-public fields marked
// [UnityEngine.SerializeField], also those declared private in a base class); properties, static,
// readonly and [System.NonSerialized] fields are not. A key missing from the JSON leaves the field at
// the value the type's default constructor gave it. Enums are read from numbers or from their names.
//
// Subclasses in arrays (Data.Consumable[], Data.Equipment[], Data.EquipmentAbility[]): an element
// whose class differs from the array's element type names its class in a "$type" key, for example
//     "_consumables": [ { "$type": "Data.ConsumableTraps", "_id": 4, ... } ]
// The name is the full type name ("Data.ConsumableTraps"; nested classes as "Data.Consumable+Level"),
// or the bare class name ("ConsumableTraps") when only one loaded type has that name, optionally
// followed by ", Game" (the assembly). It is looked up in the loaded assemblies, and the class must
// derive from the declared type of the field. Elements without "$type" are of the declared type.
using Newtonsoft.Json;

namespace FFJson
{
	public static class Json
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldContractResolver(),
			TypeNameHandling = TypeNameHandling.Auto,
			SerializationBinder = new ShortTypeNameBinder(),
			// "$type" may stand anywhere in its object, not only first.
			MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		};

		public static T Deserialize<T>(string json) where T : new()
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}
	}
}
