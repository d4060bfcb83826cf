using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The room the player builds in, on the scene object "PlacementGrid", whose position is the room's
/// centre. The room is WIDTH x HEIGHT cells of CELL world units; cell (x, y) counts from the
/// bottom-left one. Every cell can hold one object: on the floor below it (bottom row), the ceiling
/// above it (top row), the left or right wall beside it (outer columns), a face of a placed block
/// next to it, or in its centre. An object's root stands on the middle of that surface with its
/// local x axis pointing into the room (floor 90 degrees, ceiling 270, left wall 0, right wall 0
/// mirrored on x) or, in the centre, at the cell's middle unturned.
/// The player picks a weapon from the palette (SelectWeapon), which puts a new one in hand; from
/// the next frame on it can be put down (Place), which pays its price. A placed object is picked up
/// again with PickObjectAt and put down elsewhere with Place, or deleted with DeleteSelected, which
/// gives its price back. Placed objects are saved in PlayerPrefs and come back at the next start.
/// </summary>
public class PlacementGrid : MonoBehaviour
{
	public const int WIDTH = 15;
	public const int HEIGHT = 9;
	public const float CELL = 1f;

	// Screen pixels by which the room's view stands right of the canvas centre; the camera looks
	// straight at the room, so none.
	public static float X_CHECK_POS_1 = 0f;

	const int TELEPORT_ID = 8;
	const int BLOCK_ID = 11;
	const int TESLA_ID = 13;
	const int MINI_LASER_ID = 34;
	// Sandbox placements are kept apart, as its upgrades are: free there, they must neither stay in
	// the normal game nor refund the dollars of its objects.
	static string SAVE_KEY { get { return GameMode.GetInSandbox() ? "sandboxPlacedObjects" : "placedObjects"; } }
	// The progressor layer of a weapon in the player's hand.
	const string IN_HAND_LAYER = "Weapons1Front";

	// Templates indexed by weapon id; the portals come from the TeleportManager instead.
	public GameObject[] m_weaponPrefabs = new GameObject[39];
	// Dollars per weapon id.
	public int[] m_weaponCosts = new int[39];

	private List<GridElement> m_elements = new List<GridElement>();
	private GridElement m_held;
	private bool m_heldIsNew;
	private bool m_ignoreSelection;
	private bool m_fullVersion;
	private Tesla m_waitingCoil;
	private GameObject m_zones;

	void Awake()
	{
		m_zones = transform.Find("zones").gameObject;
		WeaponsCounter.Init();
		WeaponsCounter.ResetCounters();
	}

	void Start()
	{
		// The saved objects were paid for when they were placed.
		foreach (string[] entry in ParseObjects(PlayerPrefs.GetString(SAVE_KEY)))
		{
			AddObject(int.Parse(entry[0]), int.Parse(entry[1]), int.Parse(entry[2]), int.Parse(entry[3]), int.Parse(entry[4]));
		}
		PutAllOnCells();
	}

	// ----- the player -----

	/// <summary>
	/// The pointer: a press on a placed object picks it up; the object in hand follows the pointer,
	/// shown on the cell and surface under it with its price beside it, and is put there when the
	/// button is released, or let go where it cannot be.
	/// </summary>
	void Update()
	{
		GUIManager gui = Game.instance.guiManager;
		Vector3 p = (Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position) / CELL + new Vector3(WIDTH / 2f, HEIGHT / 2f, 0f);
		int x = Mathf.FloorToInt(p.x);
		int y = Mathf.FloorToInt(p.y);
		if (m_held == null && Input.GetMouseButtonDown(0))
		{
			PickObjectAt(x, y);
		}
		if (m_held != null && Input.GetMouseButtonUp(0) && !Place(x, y, GetPlacementAt(x, y, p.x - x, p.y - y)))
		{
			Release();
		}
		if (m_held == null)
		{
			gui.HideWeaponPrice();
			return;
		}

		// Shown on the cell under the pointer; the object's own cell stays until it is placed.
		int cellX = m_held.cellX, cellY = m_held.cellY, cellPlacement = m_held.GetMyPlacement();
		PutOnCell(m_held, x, y, GetPlacementAt(x, y, p.x - x, p.y - y));
		m_held.SetCell(cellX, cellY, cellPlacement);
		Transform t = m_held.transform;
		gui.ShowWeaponPrice(GetPrice(m_held.GetWeaponType()));
		gui.UpdateWeaponPricePos(t.position, new Vector3(m_held.sizeX / 20f, m_held.sizeY / 20f, 0f), t.localScale.x, Mathf.Round(t.eulerAngles.z));
	}

	/// <summary>
	/// A weapon picked in the palette comes into the player's hand; refused while editing is off,
	/// for a weapon not opened yet, one of the full version's, one at its count limit, a second
	/// pair of portals, or one the player cannot pay for.
	/// </summary>
	public bool SelectWeapon(int id)
	{
		if (!CanEdit())
		{
			return false;
		}
		Release();

		if (!Game.instance.guiManager.GetBuildingGUI().IsWeaponOpened(id) || IsLocked(id) || WeaponsCounter.IsWeaponEnded(id))
		{
			return false;
		}
		if (id == TELEPORT_ID ? !GetTeleportManager().IsTeleportAvailable() : m_weaponPrefabs[id] == null)
		{
			return false;
		}
		if (PlayerMoney.GetDollars() < GetPrice(id))
		{
			return false;
		}

		m_held = CreateObject(id).GetComponent<GridElement>();
		m_heldIsNew = true;
		TakeInHand(m_held);
		return true;
	}

	/// <summary>
	/// Picks up the object on cell (x, y). A block carrying weapons stays where it is.
	/// </summary>
	public bool PickObjectAt(int x, int y)
	{
		if (!CanEdit())
		{
			return false;
		}
		Release();

		GridElement element = GetElementAt(x, y);
		if (element == null || (element.GetWeaponType() == BLOCK_ID && GetMounted(element).Count > 0))
		{
			return false;
		}

		m_held = element;
		m_heldIsNew = false;
		TakeInHand(m_held);
		return true;
	}

	/// <summary>
	/// Puts the object in hand on cell (x, y) with the given placement (GridElement.FLOOR ...):
	/// the cell must be free and offer that surface, and the object's placement mode allow it. A new
	/// object is paid for here; the partner of a portal, mini laser or tesla coil comes into hand next.
	/// </summary>
	public bool Place(int x, int y, int placement)
	{
		if (!CanEdit() || m_held == null || !IsInRoom(x, y) || !OffersPlacement(x, y, placement) || !m_held.IsPlacementAllowed(placement))
		{
			return false;
		}
		GridElement other = GetElementAt(x, y);
		if (other != null && other != m_held)
		{
			return false;
		}
		BaseWeapon weapon = m_held.GetComponent<BaseWeapon>();
		if (weapon != null && !weapon.IsReady())
		{
			return false;
		}

		GridElement placed = m_held;
		bool isNew = m_heldIsNew;
		if (isNew)
		{
			int price = GetPrice(placed.GetWeaponType());
			if (PlayerMoney.GetDollars() < price)
			{
				return false;
			}
			PlayerMoney.IncDollars(-price);
			placed.paid = price;
			Register(placed);
		}

		m_held = null;
		PutOnCell(placed, x, y, placement);
		if (weapon != null)
		{
			weapon.SetInMouse(false);
			weapon.ResetProgressorLayer();
			weapon.Place();
		}
		Achievement128.Progress(m_elements.Count);
		_SaveObjects();

		// Tutorial page 6 asks for another weapon before the next start; buying one shows the start
		// button again.
		if (isNew && !GameMode.GetInSandbox() && GameSave.GetTutorialProgress() == GameSave.STEP_7)
		{
			GameSave.SetTutorialProgress2(GameSave.STEP_8);
			Game.instance.guiManager.SetTutorialStage2(GameSave.STEP_8);
		}

		if (isNew && NeedsPartner(placed))
		{
			SelectWeapon(placed.GetWeaponType());
		}
		return true;
	}

	/// <summary>
	/// Deletes the object in hand; a placed one gives its price back.
	/// </summary>
	public void DeleteSelected()
	{
		if (!CanEdit() || m_held == null)
		{
			return;
		}
		if (m_heldIsNew)
		{
			Release();
		}
		else
		{
			DeleteObject(m_held.gameObject);
		}
	}

	public void IgnoreSelection()
	{
		Release();
		m_ignoreSelection = true;
	}

	public void StopIgnoreSelection()
	{
		m_ignoreSelection = false;
	}

	// ----- the objects -----

	/// <summary>
	/// Removes a placed object and gives its price back, with the weapons mounted on a block and
	/// the other half of a portal, mini laser or tesla pair.
	/// </summary>
	public void DeleteObject(GameObject obj)
	{
		GridElement element = obj.GetComponent<GridElement>();
		if (element == null || !m_elements.Contains(element))
		{
			return;
		}

		if (element.GetWeaponType() == BLOCK_ID)
		{
			foreach (GridElement mounted in GetMounted(element))
			{
				DeleteObject(mounted.gameObject);
			}
		}

		m_elements.Remove(element);
		WeaponsCounter.RemoveWeapon(element.GetWeaponType());
		PlayerMoney.IncDollars(element.paid);
		if (m_held == element)
		{
			m_held = null;
		}

		ForgetObject(obj);
		Destroy(obj);
		_SaveObjects();
	}

	public void DeleteObjectsOfType(int weaponId)
	{
		foreach (GridElement element in new List<GridElement>(m_elements))
		{
			if (element != null && element.GetWeaponType() == weaponId)
			{
				DeleteObject(element.gameObject);
			}
		}
	}

	/// <summary>
	/// The movable block weapons can be mounted on, or null.
	/// </summary>
	public GameObject GetBlock()
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			if (m_elements[i].GetWeaponType() == BLOCK_ID)
			{
				return m_elements[i].gameObject;
			}
		}
		return null;
	}

	public int GetCost(int weaponId)
	{
		return m_weaponCosts[weaponId];
	}

	/// <summary>
	/// What the placed objects cost; loading a room gives it back.
	/// </summary>
	public int GetCurrentRoomSetupCost()
	{
		int sum = 0;
		for (int i = 0; i < m_elements.Count; i++)
		{
			sum += m_elements[i].paid;
		}
		return sum;
	}

	/// <summary>
	/// The 1-based upgrade level of a weapon id, as the upgrades screen holds it.
	/// </summary>
	public int GetWeaponLevel(int weaponId)
	{
		return Game.instance.guiManager.GetUpgradesGUI().GetWeaponLevel(weaponId);
	}

	/// <summary>
	/// A weapon id was upgraded: the placed ones take the level at once.
	/// </summary>
	public void UpdateWeaponslevel(int weaponId, int level)
	{
		List<GridElement> elements = new List<GridElement>(m_elements);
		if (m_held != null && m_heldIsNew)
		{
			elements.Add(m_held);
		}
		foreach (GridElement element in elements)
		{
			BaseWeapon weapon = element.GetComponent<BaseWeapon>();
			if (element.GetWeaponType() == weaponId && weapon != null)
			{
				weapon.ApplyLevel(level);
			}
		}
	}

	/// <summary>
	/// The full version was bought: its weapons may be placed from now on.
	/// </summary>
	public void FullVersionWeapon()
	{
		m_fullVersion = true;
	}

	/// <summary>
	/// The placement zones are shown while building; the centre ones only where asked.
	/// </summary>
	public void SetZonesVisible(bool _visible, bool _centre = true)
	{
		m_zones.SetActive(_visible);
		m_zones.transform.Find("centre").gameObject.SetActive(_visible && _centre);
	}

	// ----- modes -----

	/// <summary>
	/// The round starts: what is in hand is put back, a portal, mini laser or coil without its
	/// partner is taken away (its price given back), and every weapon plays.
	/// </summary>
	public void AllWeaponsPlayMode()
	{
		Release();
		foreach (GridElement element in new List<GridElement>(m_elements))
		{
			if (element != null && NeedsPartner(element))
			{
				DeleteObject(element.gameObject);
			}
		}

		SetZonesVisible(false);
		foreach (BaseWeapon weapon in GetWeapons())
		{
			weapon.PlayMode();
		}
	}

	public void AllWeaponsBuildingMode()
	{
		SetZonesVisible(true);
		foreach (BaseWeapon weapon in GetWeapons())
		{
			weapon.BuildingMode();
		}
	}

	public void AllWeaponsFatalityWaitMode()
	{
		foreach (BaseWeapon weapon in GetWeapons())
		{
			weapon.FatalityWaitMode();
		}
	}

	// ----- saving -----

	/// <summary>
	/// One entry "id,x,y,placement,paid" per object, separated by ';'.
	/// </summary>
	public void _SaveObjects()
	{
		List<string> entries = new List<string>();
		for (int i = 0; i < m_elements.Count; i++)
		{
			GridElement e = m_elements[i];
			entries.Add(e.GetWeaponType() + "," + e.cellX + "," + e.cellY + "," + e.GetMyPlacement() + "," + e.paid);
		}
		PlayerPrefs.SetString(SAVE_KEY, string.Join(";", entries.ToArray()));
	}

	/// <summary>
	/// A saved room replaces the placed objects: they are deleted (their price given back), then
	/// the room's are placed and paid for; those the player cannot have or pay for are left out.
	/// </summary>
	public void LoadObjects(string objects)
	{
		Release();
		foreach (GridElement element in new List<GridElement>(m_elements))
		{
			if (element != null)
			{
				DeleteObject(element.gameObject);
			}
		}

		foreach (string[] entry in ParseObjects(objects))
		{
			int id = int.Parse(entry[0]);
			int x = int.Parse(entry[1]);
			int y = int.Parse(entry[2]);
			int price = GetPrice(id);
			if (IsLocked(id) || WeaponsCounter.IsWeaponEnded(id) || PlayerMoney.GetDollars() < price || !IsInRoom(x, y) || GetElementAt(x, y) != null)
			{
				continue;
			}
			if (id == TELEPORT_ID ? !GetTeleportManager().IsTeleportAvailable() : m_weaponPrefabs[id] == null)
			{
				continue;
			}
			PlayerMoney.IncDollars(-price);
			AddObject(id, x, y, int.Parse(entry[3]), price);
		}
		PutAllOnCells();
		_SaveObjects();
	}

	/// <summary>
	/// The room-save button's action: the placed objects are saved as a room with what they cost,
	/// the weapons they use and those weapons' upgrade levels, and the room's picture beside it.
	/// </summary>
	public void SaveRoom(string name)
	{
		bool[] used = new bool[m_weaponPrefabs.Length];
		foreach (GridElement element in m_elements)
		{
			used[element.GetWeaponType()] = true;
		}
		List<int> levels = Game.instance.guiManager.GetUpgradesGUI().GetWeaponLevelsAsList();
		for (int id = 0; id < used.Length; id++)
		{
			levels[id] = used[id] ? levels[id] : 0;
		}
		_SaveObjects();
		GameSave.SaveRoom(name, GetCurrentRoomSetupCost(), used, levels, PlayerPrefs.GetString(SAVE_KEY));
		GameObject.Find("ScreenshotCamera").GetComponent<ScreenshotCamera>().SaveScreenshot(name);
	}

	private static List<string[]> ParseObjects(string text)
	{
		List<string[]> entries = new List<string[]>();
		foreach (string entry in text.Split(';'))
		{
			if (entry != string.Empty)
			{
				entries.Add(entry.Split(','));
			}
		}
		return entries;
	}

	// ----- helpers -----

	private bool CanEdit()
	{
		return !m_ignoreSelection && Game.state == Const.GAME_STATE_BUILDING;
	}

	private bool IsLocked(int id)
	{
		return !m_fullVersion && !IAPManager.HasFullVersion() && m_weaponPrefabs[id] != null && LockWeaponForMobile.IsWeaponInLockList(m_weaponPrefabs[id]);
	}

	private int GetPrice(int id)
	{
		return GameMode.GetInSandbox() ? 0 : GetCost(id);
	}

	private TeleportManager GetTeleportManager()
	{
		return GameObject.Find("Managers").GetComponent<TeleportManager>();
	}

	/// <summary>
	/// Makes the object; the halves of a mini laser or tesla pair are linked before their Start.
	/// </summary>
	private GameObject CreateObject(int id)
	{
		GameObject obj = id == TELEPORT_ID ? GetTeleportManager().GetTeleport() : Instantiate(m_weaponPrefabs[id]);
		if (id == MINI_LASER_ID)
		{
			MiniLaserManager.AddLaser(obj);
		}
		if (id == TESLA_ID)
		{
			Tesla coil = obj.GetComponent<Tesla>();
			if (m_waitingCoil != null)
			{
				m_waitingCoil.connectedLightning = obj;
				coil.connectedLightning = m_waitingCoil.gameObject;
				coil.SetAsMain();
				m_waitingCoil = null;
			}
			else
			{
				m_waitingCoil = coil;
			}
		}
		return obj;
	}

	/// <summary>
	/// Undoes what CreateObject and the managers know of an object that goes away.
	/// </summary>
	private void ForgetObject(GameObject obj)
	{
		GridElement element = obj.GetComponent<GridElement>();
		switch (element.GetWeaponType())
		{
			case TELEPORT_ID:
				// A pair losing one portal loses both: the manager deletes the other one.
				GetTeleportManager().RemoveTeleport(obj);
				break;
			case MINI_LASER_ID:
				MiniLaser laser = obj.GetComponent<MiniLaser>();
				MiniLaserManager.RemoveLaser(obj);
				if (laser.GetConnectedPart() != null && laser.GetDestroyConnected())
				{
					laser.GetConnectedPart().GetComponent<MiniLaser>().ResetDestroyConnected();
					DeleteObject(laser.GetConnectedPart());
				}
				break;
			case TESLA_ID:
				Tesla coil = obj.GetComponent<Tesla>();
				if (m_waitingCoil == coil)
				{
					m_waitingCoil = null;
				}
				if (coil.GetConnectedPart() != null && coil.GetDestroyConnected())
				{
					coil.GetConnectedPart().GetComponent<Tesla>().ResetDestroyConnected();
					DeleteObject(coil.GetConnectedPart());
				}
				break;
		}
	}

	private void AddObject(int id, int x, int y, int placement, int paid)
	{
		GridElement element = CreateObject(id).GetComponent<GridElement>();
		element.paid = paid;
		Register(element);
		PutOnCell(element, x, y, placement);
	}

	private void Register(GridElement element)
	{
		m_elements.Add(element);
		WeaponsCounter.AddWeapon(element.GetWeaponType());
	}

	private void TakeInHand(GridElement element)
	{
		BaseWeapon weapon = element.GetComponent<BaseWeapon>();
		if (weapon != null)
		{
			weapon.SetInMouse(true);
			weapon.SetProgressorLayer(IN_HAND_LAYER);
		}
	}

	/// <summary>
	/// Lets go of the object in hand: a new one goes away, a placed one goes back to its cell.
	/// </summary>
	private void Release()
	{
		if (m_held == null)
		{
			return;
		}
		GridElement held = m_held;
		m_held = null;

		if (m_heldIsNew)
		{
			ForgetObject(held.gameObject);
			Destroy(held.gameObject);
			return;
		}
		PutOnCell(held, held.cellX, held.cellY, held.GetMyPlacement());
		BaseWeapon weapon = held.GetComponent<BaseWeapon>();
		if (weapon != null)
		{
			weapon.SetInMouse(false);
			weapon.ResetProgressorLayer();
		}
	}

	/// <summary>
	/// A portal, mini laser or tesla coil still waiting for the other half of its pair.
	/// </summary>
	private bool NeedsPartner(GridElement element)
	{
		switch (element.GetWeaponType())
		{
			case TELEPORT_ID:
				return GetTeleportManager().IsTeleportAvailable();
			case MINI_LASER_ID:
				return MiniLaserManager.needLaser() && element.GetComponent<MiniLaser>().GetConnectedPart() == null;
			case TESLA_ID:
				return element.GetComponent<Tesla>() == m_waitingCoil;
		}
		return false;
	}

	private List<BaseWeapon> GetWeapons()
	{
		List<BaseWeapon> weapons = new List<BaseWeapon>();
		for (int i = 0; i < m_elements.Count; i++)
		{
			BaseWeapon weapon = m_elements[i].GetComponent<BaseWeapon>();
			if (weapon != null)
			{
				weapons.Add(weapon);
			}
		}
		return weapons;
	}

	private bool IsInRoom(int x, int y)
	{
		return x >= 0 && x < WIDTH && y >= 0 && y < HEIGHT;
	}

	private GridElement GetElementAt(int x, int y)
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			if (m_elements[i].cellX == x && m_elements[i].cellY == y)
			{
				return m_elements[i];
			}
		}
		return null;
	}

	private bool IsBlockAt(int x, int y)
	{
		GridElement element = IsInRoom(x, y) ? GetElementAt(x, y) : null;
		return element != null && element.GetWeaponType() == BLOCK_ID;
	}

	/// <summary>
	/// The cell an object on (x, y) rests on, outside the room for the room's own surfaces and
	/// the centre.
	/// </summary>
	private static void GetSupport(int x, int y, int placement, out int sx, out int sy)
	{
		sx = x;
		sy = y;
		switch (placement)
		{
			case GridElement.FLOOR: sy = y - 1; break;
			case GridElement.CEILING: sy = y + 1; break;
			case GridElement.LEFT: sx = x - 1; break;
			case GridElement.RIGHT: sx = x + 1; break;
			default: sx = -1; break;
		}
	}

	private bool OffersPlacement(int x, int y, int placement)
	{
		if (placement == GridElement.CENTER)
		{
			return true;
		}
		if (placement < GridElement.FLOOR || placement > GridElement.CENTER)
		{
			return false;
		}
		int sx, sy;
		GetSupport(x, y, placement, out sx, out sy);
		return !IsInRoom(sx, sy) || IsBlockAt(sx, sy);
	}

	/// <summary>
	/// Of the placements cell (x, y) offers and the object in hand allows, the one nearest the point
	/// (u, v) in the cell (0..1 from its bottom-left corner): a surface by the distance to it, the
	/// centre by the distance to the cell's middle; the centre when none is allowed.
	/// </summary>
	private int GetPlacementAt(int x, int y, float u, float v)
	{
		// By placement: floor, left wall, right wall, ceiling, centre.
		float[] distances = { 0f, v, u, 1f - u, 1f - v, new Vector2(u - 0.5f, v - 0.5f).magnitude };
		int best = GridElement.CENTER;
		float nearest = float.MaxValue;
		for (int placement = GridElement.FLOOR; placement <= GridElement.CENTER; placement++)
		{
			if (OffersPlacement(x, y, placement) && m_held.IsPlacementAllowed(placement) && distances[placement] < nearest)
			{
				best = placement;
				nearest = distances[placement];
			}
		}
		return best;
	}

	private List<GridElement> GetMounted(GridElement block)
	{
		List<GridElement> mounted = new List<GridElement>();
		for (int i = 0; i < m_elements.Count; i++)
		{
			int sx, sy;
			GetSupport(m_elements[i].cellX, m_elements[i].cellY, m_elements[i].GetMyPlacement(), out sx, out sy);
			if (m_elements[i] != block && IsInRoom(sx, sy) && sx == block.cellX && sy == block.cellY)
			{
				mounted.Add(m_elements[i]);
			}
		}
		return mounted;
	}

	private void PutOnCell(GridElement element, int x, int y, int placement)
	{
		Vector3 pos = transform.position + new Vector3((x - (WIDTH - 1) / 2f) * CELL, (y - (HEIGHT - 1) / 2f) * CELL, 0f);
		float angle = 0f;
		float scaleX = 1f;
		switch (placement)
		{
			case GridElement.FLOOR: pos.y -= CELL / 2f; angle = 90f; break;
			case GridElement.CEILING: pos.y += CELL / 2f; angle = 270f; break;
			case GridElement.LEFT: pos.x -= CELL / 2f; break;
			case GridElement.RIGHT: pos.x += CELL / 2f; scaleX = -1f; break;
		}
		// The pool's root is its water's top-left corner, as its fish read it: the water stands on
		// the surface, centred on the cell.
		if (element.GetComponent<WaterPool>() != null)
		{
			pos += new Vector3(-element.sizeX / 40f, element.sizeY / 20f, 0f);
		}

		// Mounted on the block it rests on, if that is already there (see PutAllOnCells). A mine
		// stays free: it goes off only without a parent (with one it is stuck on a part).
		int sx, sy;
		GetSupport(x, y, placement, out sx, out sy);
		GridElement support = IsInRoom(sx, sy) ? GetElementAt(sx, sy) : null;
		Transform t = element.transform;
		t.SetParent(support != null && element.GetComponent<Mine>() == null ? support.transform : null);
		t.position = pos;
		t.rotation = Quaternion.Euler(0f, 0f, angle);
		t.localScale = new Vector3(scaleX * Mathf.Abs(t.localScale.x), t.localScale.y, t.localScale.z);
		element.SetCell(x, y, placement);
	}

	/// <summary>
	/// After loading, when every block is there, the weapons on them are mounted.
	/// </summary>
	private void PutAllOnCells()
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			PutOnCell(m_elements[i], m_elements[i].cellX, m_elements[i].cellY, m_elements[i].GetMyPlacement());
		}
	}
}
