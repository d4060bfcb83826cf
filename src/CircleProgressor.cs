using UnityEngine;

/// <summary>
/// A weapon's round ammo bar, on its child "circle_progressor" (with a MeshFilter and
/// MeshRenderer): an arc from the top, clockwise, as long as the share of ammo left.
/// </summary>
public class CircleProgressor : MonoBehaviour
{
	private const int SEGMENTS = 32;

	public float m_radius = 0.3f;
	public float m_width = 0.06f;
	public Color m_greenColor = new Color(0.3f, 0.9f, 0.3f);
	// The bar of a weapon whose upgrade gave it more ammo.
	public Color m_moreAmmoColor = new Color(1f, 0.8f, 0.2f);

	public void SetVals(int cur, int max)
	{
		float prc = max > 0 ? Mathf.Clamp01((float)cur / max) : 0f;
		int segments = Mathf.CeilToInt(SEGMENTS * prc);

		Vector3[] vertices = new Vector3[(segments + 1) * 2];
		int[] triangles = new int[segments * 6];
		for (int i = 0; i <= segments; i++)
		{
			float a = Mathf.PI / 2f - 2f * Mathf.PI * prc * i / Mathf.Max(segments, 1);
			Vector3 dir = new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0f);
			vertices[i * 2] = dir * (m_radius - m_width / 2f);
			vertices[i * 2 + 1] = dir * (m_radius + m_width / 2f);
			if (i < segments)
			{
				triangles[i * 6] = i * 2;
				triangles[i * 6 + 1] = i * 2 + 1;
				triangles[i * 6 + 2] = i * 2 + 3;
				triangles[i * 6 + 3] = i * 2;
				triangles[i * 6 + 4] = i * 2 + 3;
				triangles[i * 6 + 5] = i * 2 + 2;
			}
		}

		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
	}

	public void SetLayer(string sortingLayer, int order)
	{
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		meshRenderer.sortingLayerName = sortingLayer;
		meshRenderer.sortingOrder = order;
	}

	public void SetBarColorMoreAmmo()
	{
		GetComponent<MeshRenderer>().material.color = m_moreAmmoColor;
	}

	public void SetGreenBarColor()
	{
		GetComponent<MeshRenderer>().material.color = m_greenColor;
	}
}
