using UnityEngine;

/// <summary>
/// On the root of everything the player places with the PlacementGrid: the weapon id, where the
/// object stands, where it may stand, and what was paid for it.
/// Placements: 1 floor, 2 left wall, 3 right wall, 4 ceiling, 5 centre (in the air; mines only).
/// A placement mode is a mask of the surfaces allowed: 1 ceiling, 2 centre, 4 floor, 8 walls (both);
/// e.g. 13 = floor, walls and ceiling, 253 = everything but the centre.
/// </summary>
public class GridElement : MonoBehaviour
{
	public const int FLOOR = 1;
	public const int LEFT = 2;
	public const int RIGHT = 3;
	public const int CEILING = 4;
	public const int CENTER = 5;

	public int m_weaponType;
	// The mask at level 1; upgrades change it through SetMyPlacementMode.
	public int m_placementMode = 4;

	// Size in twentieths of a world unit (20 = one unit), from the top-left corner.
	public int sizeX = 20;
	public int sizeY = 20;

	private int m_mode;
	private int m_placement;
	private int m_cellX;
	private int m_cellY;
	private int m_paid;

	void Awake()
	{
		m_mode = m_placementMode;
	}

	public int GetWeaponType()
	{
		return m_weaponType;
	}

	/// <summary>
	/// 0 while the object is still in the player's hand from the palette.
	/// </summary>
	public int GetMyPlacement()
	{
		return m_placement;
	}

	public void SetMyPlacementMode(int mask)
	{
		m_mode = mask;
	}

	public bool IsPlacementAllowed(int placement)
	{
		int bit = 0;
		switch (placement)
		{
			case CEILING: bit = 1; break;
			case CENTER: bit = 2; break;
			case FLOOR: bit = 4; break;
			case LEFT:
			case RIGHT: bit = 8; break;
		}
		return (m_mode & bit) != 0;
	}

	/// <summary>
	/// Builds the selection quad, sizeX by sizeY, on the child "selection_renderer" [MeshFilter]
	/// from its origin right and up.
	/// </summary>
	public void SetupQuad()
	{
		float w = sizeX / 20f;
		float h = sizeY / 20f;
		Mesh mesh = transform.Find("selection_renderer").GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, h, 0f), new Vector3(w, h, 0f), new Vector3(w, 0f, 0f) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
	}

	/// <summary>
	/// Set by the grid when the object is put on a cell.
	/// </summary>
	public void SetCell(int x, int y, int placement)
	{
		m_cellX = x;
		m_cellY = y;
		m_placement = placement;
	}

	public int cellX
	{
		get { return m_cellX; }
	}

	public int cellY
	{
		get { return m_cellY; }
	}

	/// <summary>
	/// Dollars paid for the object, given back when it is deleted.
	/// </summary>
	public int paid
	{
		get { return m_paid; }
		set { m_paid = value; }
	}
}
