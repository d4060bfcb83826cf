/*
 * Replaces the mesh on the MeshFilter with a 2 by 2 quad that runs right and down from the local
 * origin, with the whole texture mapped onto it.
 */
using UnityEngine;

public class TeleportFronPart : MonoBehaviour
{

	private Mesh m_mesh;
	private Vector3[] m_vertices;
	private int[] m_triangles;
	private Vector2[] m_uv;

	void Start () 
	{
		m_mesh = gameObject.GetComponent<MeshFilter>().mesh;
		m_vertices = new Vector3[4];
		m_triangles = new int[6];
		m_uv = new Vector2[4];

		m_vertices[0] = new Vector3(0 , 0);
		m_vertices[1] = new Vector3(2 , 0);
		m_vertices[2] = new Vector3(2 , -2);
		m_vertices[3] = new Vector3(0 , -2);

		// The triangles 0-1-2 and 2-3-0 are wound clockwise as seen from the default camera, which
		// Unity draws as the front face.
		m_triangles[0] = 0;
		m_triangles[1] = 1;
		m_triangles[2] = 2;
		m_triangles[3] = 2;
		m_triangles[4] = 3;
		m_triangles[5] = 0;


		// UV (0,1) is put on the top left corner so the texture shows upright.
		m_uv[0] = new Vector2 (0 , 1);
		m_uv[1] = new Vector2 (1 , 1);
		m_uv[2] = new Vector2 (1 , 0);
		m_uv[3] = new Vector2 (0 , 0);

		m_mesh.vertices = m_vertices;
		m_mesh.triangles = m_triangles;
		m_mesh.uv = m_uv;
	}
}
