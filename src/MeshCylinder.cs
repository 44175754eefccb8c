using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class MeshCylinder : MonoBehaviour
{
	[SerializeField]
	[Header("UVs")]
	private float minV0;

	[SerializeField]
	private float maxV0 = 1f;

	[Header("Uniqueness")]
	[SerializeField]
	private bool isMeshStatic;

	private Mesh staticMesh;

	[SerializeField]
	[Header("Dimensions")]
	private float height = 1f;

	[SerializeField]
	private float radius = 1f;

	[Range(3f, 64f)]
	[Header("Segments")]
	[SerializeField]
	private int segments = 16;

	private Mesh mesh;

	private void Awake()
	{
		if (isMeshStatic)
		{
			staticMesh = CreateMesh(staticMesh);
		}
		else
		{
			mesh = CreateMesh(mesh);
		}
		MeshFilter component = GetComponent<MeshFilter>();
		// With isMeshStatic set, the mesh is built in the staticMesh field instead of mesh, and
		// that one is assigned to the filter.
		component.sharedMesh = (isMeshStatic ? staticMesh : mesh);
	}

	private void OnDestroy()
	{
		// Meshes made with new Mesh() are not freed automatically, so they are destroyed together
		// with this component.
		if ((Object)mesh != (Object)null)
		{
			Object.Destroy(mesh);
		}
		if (isMeshStatic && (Object)staticMesh != (Object)null)
		{
			Object.Destroy(staticMesh);
		}
	}

	private Mesh CreateMesh(Mesh mesh)
	{
		if ((Object)mesh == (Object)null)
		{
			mesh = new Mesh();
			((Object)mesh).name = "GeneratedMesh";
		}
		// Each segment contributes a bottom vertex and a top vertex. The seam is not duplicated,
		// so the last quad wraps back to vertices 0 and 1.
		Vector3[] array = new Vector3[segments * 2];
		Vector3[] array2 = new Vector3[segments * 2];
		Vector2[] array3 = new Vector2[segments * 2];
		int[] array4 = new int[segments * 6];
		Vector3 vector = new Vector3(0f, 1f, 0f);
		Vector3 vector2 = new Vector3(1f, 0f, 0f);
		float num = 360f / (float)segments;
		int i = 0;
		int num2 = 0;
		while (i < segments)
		{
			// The vertex direction is rotated around Y and also used as the normal, so the side is
			// smooth-shaded and points outward.
			Vector3 vector3 = Quaternion.AngleAxis(num * (float)i, vector) * vector2;
			array2[num2] = vector3;
			array2[num2 + 1] = vector3;
			vector3 *= radius;
			array[num2] = vector3;
			vector3.y += height;
			array[num2 + 1] = vector3;
			// U runs from 0 to (segments - 1) / segments. Because the seam shares vertex 0, the
			// last quad interpolates U back down to 0.
			Vector2 vector4 = new Vector2((float)i / (float)segments, minV0);
			array3[num2] = vector4;
			vector4.y = maxV0;
			array3[num2 + 1] = vector4;
			i++;
			num2 += 2;
		}
		int j = 0;
		int num3 = 0;
		int num4 = 2;
		for (; j < segments; j++)
		{
			array4[num3] = num4 - 2;
			array4[num3 + 1] = num4 - 1;
			// The modulo wraps the final quad's indices onto the first column.
			array4[num3 + 2] = num4 % array.Length;
			array4[num3 + 3] = num4 - 1;
			array4[num3 + 4] = (num4 + 1) % array.Length;
			array4[num3 + 5] = num4 % array.Length;
			num3 += 6;
			num4 += 2;
		}
		mesh.Clear();
		mesh.vertices = array;
		mesh.normals = array2;
		mesh.triangles = array4;
		mesh.uv = array3;
		return mesh;
	}
}
