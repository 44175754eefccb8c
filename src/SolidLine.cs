using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class SolidLine : MonoBehaviour
{
	[SerializeField]
	[Header("Draw Options")]
	private float lineWidth = 0.2f;

	[SerializeField]
	private float lineUModifier = 1f;

	[SerializeField]
	private float lineUBorder = 0.1f;

	[Header("Points")]
	[SerializeField]
	private Vector3[] points = new Vector3[0];

	[SerializeField]
	[Range(2f, 256f)]
	private int samples = 2;

	public void CreateLine()
	{
		// Fewer than two points cannot form a segment, so the mesh is left as it was.
		if (points.Length < 2)
		{
			return;
		}
		// The first and last points are duplicated so the spline has control points beyond each
		// end and the path still runs from points[0] to the last point.
		Vector3[] array = new Vector3[points.Length + 2];
		System.Array.Copy(points, 0, array, 1, points.Length);
		array[0] = points[0];
		array[array.Length - 1] = points[points.Length - 1];
		GoSpline goSpline = new GoSpline(array, bClosed: false);
		goSpline.buildPath();
		// Each sample row holds six vertices across the width: outer edge, two at each border
		// seam, and the other outer edge. Seam vertices are doubled so each band gets its own V
		// values.
		int num = samples * 6;
		Vector3[] array2 = new Vector3[num];
		Vector3[] array3 = new Vector3[num];
		Vector2[] array4 = new Vector2[num];
		int[] array5 = new int[samples * 18];
		float num2 = 1f;
		// Sample spacing along the path. With samples = 5 it is 0.25, so samples land at 0, 0.25,
		// 0.5, 0.75 and 1. With samples = 2 it stays 1, giving the two ends.
		if (samples > 2)
		{
			num2 /= (float)(samples - 1);
		}
		// The starting "previous" points mirror the second sample about the first, so the first
		// row's direction is the path's. Their offset into the first row is added after that
		// row's UVs are written, so the first row's U is always 0.
		Vector2 vector = goSpline.getPointOnPath(0f) * 2f - goSpline.getPointOnPath(num2);
		Vector2 vector2 = vector;
		Vector2 vector3 = vector;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		Vector3 vector4 = new Vector3(0f, 0f, 1f);
		for (int i = 0; i < samples; i++)
		{
			int num6 = i * 6;
			Vector2 vector5 = goSpline.getPointOnPath(num2 * (float)i);
			Vector2 vector6 = vector5 - vector2;
			float magnitude = vector6.magnitude;
			vector6.Normalize();
			// The perpendicular is scaled to half the width, so the two outer edges are lineWidth
			// apart.
			float num7 = lineWidth * 0.5f;
			Vector2 vector7 = new Vector2(0f - vector6.y * num7, vector6.x * num7);
			Vector3 vector8 = new Vector3(vector5.x + vector7.x, vector5.y + vector7.y, 0f);
			Vector3 vector9 = new Vector3(vector5.x - vector7.x, vector5.y - vector7.y, 0f);
			// Inner vertices sit at the fraction of the half width left after both borders. With
			// lineUBorder 0.1 they sit at 0.8 of the half width.
			float num8 = 1f - lineUBorder * 2f;
			Vector3 vector10 = new Vector3(vector5.x + vector7.x, vector5.y + vector7.y, 0f);
			Vector3 vector11 = new Vector3(vector5.x + vector7.x * num8, vector5.y + vector7.y * num8, 0f);
			Vector3 vector12 = new Vector3(vector5.x - vector7.x * num8, vector5.y - vector7.y * num8, 0f);
			Vector3 vector13 = new Vector3(vector5.x - vector7.x, vector5.y - vector7.y, 0f);
			array2[num6] = vector10;
			array2[num6 + 1] = vector11;
			array2[num6 + 2] = vector11;
			array2[num6 + 3] = vector12;
			array2[num6 + 4] = vector12;
			array2[num6 + 5] = vector13;
			array3[num6] = vector4;
			array3[num6 + 1] = vector4;
			array3[num6 + 2] = vector4;
			array3[num6 + 3] = vector4;
			array3[num6 + 4] = vector4;
			array3[num6 + 5] = vector4;
			// U is the distance travelled along each edge separately, so the texture does not
			// stretch where the outer and inner edges differ in length around bends.
			Vector2 vector14 = new Vector2(num3 * lineUModifier, 0f);
			Vector2 vector15 = new Vector2(num3 * lineUModifier, lineUBorder);
			Vector2 vector16 = new Vector2(num4 * lineUModifier, lineUBorder);
			Vector2 vector17 = new Vector2(num4 * lineUModifier, 1f - lineUBorder);
			Vector2 vector18 = new Vector2(num5 * lineUModifier, 1f - lineUBorder);
			Vector2 vector19 = new Vector2(num5 * lineUModifier, 1f);
			array4[num6] = vector14;
			array4[num6 + 1] = vector15;
			array4[num6 + 2] = vector16;
			array4[num6 + 3] = vector17;
			array4[num6 + 4] = vector18;
			array4[num6 + 5] = vector19;
			num3 += (vector - (Vector2)vector8).magnitude;
			num4 += magnitude;
			num5 += (vector3 - (Vector2)vector9).magnitude;
			vector = vector8;
			vector2 = vector5;
			vector3 = vector9;
		}
		// Each pair of neighbouring rows gives three quads (top border, middle, bottom border).
		// That is six triangles and 18 indices, and row j + 1 starts at index num9 + 6.
		for (int j = 0; j < samples - 1; j++)
		{
			int num9 = j * 6;
			int num10 = j * 18;
			array5[num10] = num9 + 6;
			array5[num10 + 1] = num9 + 1;
			array5[num10 + 2] = num9;
			array5[num10 + 3] = num9 + 1;
			array5[num10 + 4] = num9 + 6;
			array5[num10 + 5] = num9 + 7;
			array5[num10 + 6] = num9 + 9;
			array5[num10 + 7] = num9 + 3;
			array5[num10 + 8] = num9 + 2;
			array5[num10 + 9] = num9 + 2;
			array5[num10 + 10] = num9 + 8;
			array5[num10 + 11] = num9 + 9;
			array5[num10 + 12] = num9 + 10;
			array5[num10 + 13] = num9 + 5;
			array5[num10 + 14] = num9 + 4;
			array5[num10 + 15] = num9 + 5;
			array5[num10 + 16] = num9 + 10;
			array5[num10 + 17] = num9 + 11;
		}
		// This writes into the shared mesh, so every renderer using that asset sees the change. A
		// MeshFilter without a mesh has nothing to write into here.
		Mesh sharedMesh = GetComponent<MeshFilter>().sharedMesh;
		sharedMesh.Clear();
		sharedMesh.vertices = array2;
		sharedMesh.normals = array3;
		sharedMesh.uv = array4;
		sharedMesh.triangles = array5;
	}
}
