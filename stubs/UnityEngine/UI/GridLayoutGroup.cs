// Stand-in for the Unity engine: UnityEngine.UI.GridLayoutGroup, lays its active children out in rows of cells before the frame is drawn.
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class GridLayoutGroup : MonoBehaviour
	{
		[SerializeField]
		private Vector2 m_CellSize = new Vector2(100f, 100f);

		public Vector2 cellSize
		{
			get { return m_CellSize; }
			set { m_CellSize = value; }
		}

		/// <summary>
		/// Cells left to right, as many to a row as the width holds (at least one), rows top down. Unity anchors the
		/// children at the group's top-left corner, so a child's anchoredPosition is its cell's centre from that corner.
		/// </summary>
		internal void Layout()
		{
			int columns = Mathf.Max(1, (int)((((RectTransform)transform).rect.width + 0.001f) / m_CellSize.x));
			int i = 0;
			foreach (Transform child in transform.m_Children)
			{
				RectTransform cell = child as RectTransform;
				if (cell == null || !child.gameObject.activeSelf)
				{
					continue;
				}
				cell.sizeDelta = m_CellSize;
				cell.anchoredPosition = new Vector2((i % columns + 0.5f) * m_CellSize.x, -(i / columns + 0.5f) * m_CellSize.y);
				i++;
			}
		}
	}
}
