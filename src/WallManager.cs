using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the "walls" object, whose BoxCollider2Ds (on itself or its children) are the room's walls.
/// Portals cut gaps in them for a round, the portal fatality drops the floor; both are undone by
/// Reset, which also runs on the way back to building mode. Holds the fake wall that wall crashes
/// are reported with.
/// </summary>
public class WallManager : MonoBehaviour
{
	/// <summary>
	/// Stand-in weapon object for wall crashes: moved to the hit point before the damage is dealt.
	/// </summary>
	public static GameObject fakeWall;

	private static List<BoxCollider2D> m_walls = new List<BoxCollider2D>();
	private static List<BoxCollider2D> m_disabled = new List<BoxCollider2D>();
	private static List<BoxCollider2D> m_pieces = new List<BoxCollider2D>();

	private void Start()
	{
		m_walls.Clear();
		m_walls.AddRange(GetComponentsInChildren<BoxCollider2D>());
		m_disabled.Clear();
		m_pieces.Clear();

		fakeWall = new GameObject();
		fakeWall.name = "fakeWall";
		fakeWall.transform.parent = transform;
	}

	private void Update()
	{
		if (Game.state == Const.GAME_STATE_BUILDING && (m_pieces.Count > 0 || m_disabled.Count > 0))
		{
			Reset();
		}
	}

	/// <summary>
	/// Every wall whole again.
	/// </summary>
	public static void Reset()
	{
		for (int i = 0; i < m_pieces.Count; i++)
		{
			Destroy(m_pieces[i]);
		}
		m_pieces.Clear();

		for (int i = 0; i < m_disabled.Count; i++)
		{
			if (m_disabled[i] != null)
			{
				m_disabled[i].enabled = true;
			}
		}
		m_disabled.Clear();
	}

	/// <summary>
	/// Takes away the floor: the wall whose top edge is lowest.
	/// </summary>
	public static void DestroyFloor()
	{
		BoxCollider2D floor = null;
		for (int i = 0; i < m_walls.Count; i++)
		{
			if (m_walls[i] == null || !m_walls[i].enabled)
			{
				continue;
			}
			if (floor == null || Top(m_walls[i]) < Top(floor))
			{
				floor = m_walls[i];
			}
		}
		if (floor != null)
		{
			floor.enabled = false;
			m_disabled.Add(floor);
		}
	}

	private static float Top(BoxCollider2D _wall)
	{
		return _wall.bounds.center.y + _wall.bounds.size.y / 2f;
	}

	/// <summary>
	/// Cuts a gap of the given width in the wall behind a portal at pos. The portal's origin is its
	/// corner and it reaches width along its own x axis: right on the floor (placement 1), left on
	/// the ceiling (4), down on the left wall (2), up on the right wall (3). The wall's collider is
	/// switched off and the two pieces beside the gap become new colliders on the same object; a
	/// wall already cut is cut again through its piece. No wall (null) cuts nothing.
	/// </summary>
	public void Divide(int placement, Vector3 pos, float width, BoxCollider2D wall)
	{
		if (wall == null)
		{
			return;
		}

		Vector3 axis;
		switch (placement)
		{
			case 1: axis = Vector3.right; break;
			case 4: axis = -Vector3.right; break;
			case 2: axis = -Vector3.up; break;
			case 3: axis = Vector3.up; break;
			default: return;
		}

		// The gap in the wall's own space, along whichever of its axes the gap runs.
		Vector3 a = wall.transform.InverseTransformPoint(pos);
		Vector3 b = wall.transform.InverseTransformPoint(pos + axis * width);
		bool alongX = Mathf.Abs(b.x - a.x) >= Mathf.Abs(b.y - a.y);
		float gapMin = alongX ? Mathf.Min(a.x, b.x) : Mathf.Min(a.y, b.y);
		float gapMax = alongX ? Mathf.Max(a.x, b.x) : Mathf.Max(a.y, b.y);
		float center = alongX ? wall.offset.x : wall.offset.y;
		float half = (alongX ? wall.size.x : wall.size.y) / 2f;

		// A gap beside the wall leaves it whole.
		if (gapMax <= center - half || gapMin >= center + half)
		{
			return;
		}

		AddPiece(wall, alongX, center - half, gapMin);
		AddPiece(wall, alongX, gapMax, center + half);
		wall.enabled = false;
		m_disabled.Add(wall);
	}

	private void AddPiece(BoxCollider2D _wall, bool _alongX, float _from, float _to)
	{
		if (_to <= _from)
		{
			return;
		}

		// On the wall's own object, so the piece keeps its name, tag, layer and space.
		BoxCollider2D collider = _wall.gameObject.AddComponent<BoxCollider2D>();
		Vector2 size = _wall.size;
		Vector2 offset = _wall.offset;
		if (_alongX)
		{
			size.x = _to - _from;
			offset.x = (_from + _to) / 2f;
		}
		else
		{
			size.y = _to - _from;
			offset.y = (_from + _to) / 2f;
		}
		collider.size = size;
		collider.offset = offset;
		m_pieces.Add(collider);
	}
}
