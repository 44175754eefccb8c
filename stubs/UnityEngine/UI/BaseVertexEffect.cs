// Stand-in for the Unity engine: UnityEngine.UI.BaseVertexEffect (Unity UI up to 5.1), a component that edits a graphic's vertices.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public abstract class BaseVertexEffect : MonoBehaviour
	{
		/// <summary>The Graphic on the same object.</summary>
		protected Graphic graphic
		{
			get { return GetComponent<Graphic>(); }
		}

		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}
