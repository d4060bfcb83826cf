using UnityEngine;

/// <summary>
/// On a weapon's child "radius_renderer" (with a MeshFilter and MeshRenderer): draws the weapon's
/// attack radius m_radius1 as a thin ring around its own position, which is also the centre the
/// weapon measures its radius from. BaseWeapon keeps it shown in building mode only.
/// </summary>
public class RadiusRenderer : MonoBehaviour
{
	private const int SEGMENTS = 64;
	private const float LINE_WIDTH = 0.04f;

	public float m_radius1;

	private float m_drawnRadius = -1f;

	void Update()
	{
		if (m_radius1 != m_drawnRadius)
		{
			m_drawnRadius = m_radius1;
			Draw();
		}
	}

	private void Draw()
	{
		Vector3[] vertices = new Vector3[SEGMENTS * 2];
		int[] triangles = new int[SEGMENTS * 6];
		for (int i = 0; i < SEGMENTS; i++)
		{
			float a = i * 2f * Mathf.PI / SEGMENTS;
			Vector3 dir = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f);
			vertices[i * 2] = dir * (m_radius1 - LINE_WIDTH / 2f);
			vertices[i * 2 + 1] = dir * (m_radius1 + LINE_WIDTH / 2f);

			int next = (i + 1) % SEGMENTS;
			triangles[i * 6] = i * 2;
			triangles[i * 6 + 1] = i * 2 + 1;
			triangles[i * 6 + 2] = next * 2 + 1;
			triangles[i * 6 + 3] = i * 2;
			triangles[i * 6 + 4] = next * 2 + 1;
			triangles[i * 6 + 5] = next * 2;
		}

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
	}
}
