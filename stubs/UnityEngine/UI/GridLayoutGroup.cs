// Stand-in for the Unity engine: UnityEngine.UI.GridLayoutGroup, keeps its cell size; lays nothing out.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : MonoBehaviour
	{
		[SerializeField]
		private Vector2 m_CellSize = new Vector2(100f, 100f);

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}
	}
}
