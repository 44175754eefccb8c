// Stand-in for the Unity engine: UnityEngine.UI.Graphic, the base of UI graphics; keeps colour and material, draws nothing.
using System;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private Material m_Material;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		/// <summary>Unity rebuilds the UI mesh later; the stand-in builds no mesh, so nothing follows.</summary>
		public void SetVerticesDirty()
		{
		}
	}
}
