// Stand-in for the Unity engine: UnityEngine.LayerMask, layer names from the project's fixed layer table.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the game's user layers: one per equipment type name.
		private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
			{ "Weapon", 8 },
			{ "Outfit", 9 },
		};

		/// <summary>The layer index of the name, -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && s_Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
