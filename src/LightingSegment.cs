using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One jagged bolt of a Lighting between A and B (local points of the Lighting), drawn as a strip
/// mesh. Every m_waitTime it takes a new random shape and flashes, fading out over the period. Main
/// bolts (depth 1) sprout short branches through Lighting.AddBranch; branches live one flash.
/// Also holds the angle helpers the weapons use.
/// </summary>
public class LightingSegment : MonoBehaviour
{
	// Distance between two kinks of the bolt.
	private const float DOT_STEP = 0.25f;

	private Vector3 m_A;
	private Vector3 m_B;
	private Lighting m_owner;
	private int m_depth;
	private float m_size;
	private float m_offset;
	private float m_waitTime;
	private Color m_color;
	private int m_maxBranches;
	private int m_branchChance;

	private float m_currTime;
	private float m_delayTime;
	private bool m_needContinue;
	private bool m_needNewShape;

	private List<Vector3> m_dots = new List<Vector3>();
	private List<GameObject> m_branches = new List<GameObject>();
	private Mesh m_mesh;
	private MeshRenderer m_renderer;

	/// <summary>
	/// Angle of dir in degrees, counter-clockwise from +x (-180..180).
	/// </summary>
	public static float GetAngle(Vector3 dir)
	{
		return Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// v turned to the absolute angle (degrees), keeping its length: SetAngle((2,0,0), 90) = (0,2,0).
	/// </summary>
	public static Vector3 SetAngle(Vector3 v, float angle)
	{
		return Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(v.magnitude, 0f, 0f);
	}

	public void Init(Vector3 A, Vector3 B, Lighting owner, int depth, float size, float offset, float waitTime,
		Color color, int maxBranches, int branchChance)
	{
		m_owner = owner;
		m_depth = depth;
		m_size = size;
		m_offset = offset;
		m_waitTime = waitTime;
		m_color = color;
		m_maxBranches = maxBranches;
		m_branchChance = branchChance;
		m_mesh = GetComponent<MeshFilter>().mesh;
		m_renderer = GetComponent<MeshRenderer>();
		// A branch is made in the middle of its parent's flash and shows at once.
		m_needContinue = depth > 1;
		RegenerateDots(A, B);
	}

	public void SetOffset(float offset)
	{
		m_offset = offset;
		RegenerateDots(m_A, m_B);
	}

	public void SetNeedContinue(bool val)
	{
		m_needContinue = val;
	}

	/// <summary>
	/// Restarts the flash at this phase: a negative time keeps the bolt dark until it reaches 0,
	/// when it flashes in a new shape.
	/// </summary>
	public void SetCurrTime(float time)
	{
		m_currTime = time;
		m_needNewShape = true;
	}

	/// <summary>
	/// The bolt stays dark for this long from now.
	/// </summary>
	public void SetDelayTime(float time)
	{
		m_delayTime = time;
	}

	/// <summary>
	/// New random kinks between A and B: one every DOT_STEP, pushed sideways by up to m_offset; the
	/// ends stay on A and B. Main bolts drop their old branches and may grow new ones.
	/// </summary>
	public void RegenerateDots(Vector3 A, Vector3 B)
	{
		m_A = A;
		m_B = B;
		m_dots.Clear();

		Vector3 dir = B - A;
		Vector3 side = new Vector3(-dir.y, dir.x, 0f).normalized;
		int count = Mathf.Max(2, Mathf.CeilToInt(dir.magnitude / DOT_STEP) + 1);
		for (int i = 0; i < count; i++)
		{
			float k = (float)i / (count - 1);
			Vector3 dot = A + dir * k;
			if (i > 0 && i < count - 1)
			{
				dot += side * Random.Range(-m_offset, m_offset);
			}
			m_dots.Add(dot);
		}

		ClearBranches();
		if (m_depth == 1 && m_owner != null && m_branchChance > 0)
		{
			for (int i = 1; i < m_dots.Count - 1 && m_branches.Count < m_maxBranches; i++)
			{
				if (Random.Range(0, m_branchChance) == 0)
				{
					// The branch flashes in step with this bolt.
					GameObject branch = m_owner.AddBranch(m_dots[i], m_size, m_offset);
					branch.GetComponent<LightingSegment>().SetCurrTime(m_currTime);
					branch.GetComponent<LightingSegment>().SetDelayTime(m_delayTime);
					m_branches.Add(branch);
				}
			}
		}
	}

	private void ClearBranches()
	{
		for (int i = 0; i < m_branches.Count; i++)
		{
			Destroy(m_branches[i]);
		}
		m_branches.Clear();
	}

	private void Update()
	{
		if (m_mesh == null)
		{
			return;
		}

		m_mesh.Clear();

		// A dark main bolt keeps no branches.
		if (!m_needContinue)
		{
			ClearBranches();
			return;
		}

		m_currTime += Time.deltaTime;
		m_delayTime -= Time.deltaTime;

		if (m_currTime >= m_waitTime)
		{
			// A branch flashes once; a main bolt flashes again.
			if (m_depth > 1)
			{
				Destroy(gameObject);
				return;
			}
			m_currTime -= m_waitTime;
			m_needNewShape = true;
		}

		if (m_currTime < 0 || m_delayTime > 0)
		{
			return;
		}

		// Every flash of a main bolt has a new shape.
		if (m_needNewShape && m_depth == 1)
		{
			m_needNewShape = false;
			RegenerateDots(m_A, m_B);
		}

		Draw(1f - m_currTime / m_waitTime);
	}

	/// <summary>
	/// A strip of width m_size along the kinks, tinted with the colour at the given alpha share.
	/// </summary>
	private void Draw(float alpha)
	{
		Vector3[] vertices = new Vector3[m_dots.Count * 2];
		int[] triangles = new int[(m_dots.Count - 1) * 6];
		for (int i = 0; i < m_dots.Count; i++)
		{
			Vector3 dir = m_dots[Mathf.Min(i + 1, m_dots.Count - 1)] - m_dots[Mathf.Max(i - 1, 0)];
			Vector3 side = new Vector3(-dir.y, dir.x, 0f).normalized * (m_size / 2f);
			vertices[i * 2] = m_dots[i] - side;
			vertices[i * 2 + 1] = m_dots[i] + side;
			if (i > 0)
			{
				int t = (i - 1) * 6;
				int v = (i - 1) * 2;
				triangles[t] = v;
				triangles[t + 1] = v + 1;
				triangles[t + 2] = v + 3;
				triangles[t + 3] = v;
				triangles[t + 4] = v + 3;
				triangles[t + 5] = v + 2;
			}
		}
		m_mesh.vertices = vertices;
		m_mesh.triangles = triangles;

		if (m_renderer != null)
		{
			m_renderer.material.SetColor("_TintColor", new Color(m_color.r, m_color.g, m_color.b, m_color.a * alpha));
		}
	}

	private void OnDestroy()
	{
		ClearBranches();
	}
}
