// Stand-in for the Unity engine: UnityEngine.UI.Graphic, the base of UI graphics; keeps colour and material, builds its quad's vertices, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		private static Material s_DefaultMaterial;

		[SerializeField]
		private Color m_Color = Color.white;
		[SerializeField]
		private Material m_Material;

		private bool m_VerticesDirty = true;
		// The quad of the last rebuild, after the vertex effects.
		private List<UIVertex> m_Vertices = new List<UIVertex>();

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>The default UI material (one for all) where none was set, as in Unity.</summary>
		public Material material
		{
			get { return m_Material != null ? m_Material : s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default"))); }
			set { m_Material = value; }
		}

		/// <summary>The vertices are rebuilt before the frame is drawn.</summary>
		public void SetVerticesDirty()
		{
			m_VerticesDirty = true;
		}

		/// <summary>When dirty and enabled: the quad of the rect (uv0 0..1), passed through the BaseVertexEffects on this object, as Unity 5.1 does.</summary>
		internal void Rebuild()
		{
			if (!m_VerticesDirty || !enabled)
			{
				return;
			}
			m_VerticesDirty = false;
			Rect r = ((RectTransform)transform).rect;
			m_Vertices = new List<UIVertex>();
			foreach (Vector2 corner in new[] { new Vector2(0f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f) })
			{
				m_Vertices.Add(new UIVertex { position = new Vector2(r.xMin + r.width * corner.x, r.yMin + r.height * corner.y), uv0 = corner });
			}
			foreach (BaseVertexEffect effect in GetComponents<BaseVertexEffect>())
			{
				effect.ModifyVertices(m_Vertices);
			}
		}
	}
}
