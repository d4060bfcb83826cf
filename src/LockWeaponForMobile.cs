/*
 * Marks weapons that need the full version with lock overlays in the building menu and answers
 * whether a placed weapon is locked. All state is static. Start fills the 39-slot lock table and
 * caches the five weapon-category panels, the placement grid and the lock prefab, so that static
 * calls from elsewhere can use them once Start has run. Without the full version Start adds the
 * overlays. Lock(false) removes them and calls the grid's FullVersionWeapon, and Lock(true) adds
 * them again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockWeaponForMobile : MonoBehaviour
{
	[SerializeField]
	private GameObject m_lockPref = null;
	private static GameObject m_staticLockPref = null;

	/// <summary>
	/// Indexed by weapon id or grid weapon type. Entries Start does not set, such as 16, 20, 22 and
	/// 35 to 38, stay false, so those weapons count as unlocked; ids of 39 or more throw.
	/// </summary>
	private static bool[] m_lockWeapon = new bool[39];

	private static GameObject m_explosives = null;
	private static GameObject m_meleeweapons = null;
	private static GameObject m_other = null;
	private static GameObject m_other2 = null;
	private static GameObject m_fireguns = null;

	private static PlacementGrid m_placementGrid = null;

	/// <summary>
	/// Starts true and is changed only through Lock.
	/// </summary>
	private static bool m_isLock = true;

	public static bool isLock
	{
		get { return m_isLock; }
		private set { m_isLock = value; }
	}

	public void Start()
	{
		m_lockWeapon[0] = false;
		m_lockWeapon[1] = false;
		m_lockWeapon[2] = false;
		m_lockWeapon[3] = false;
		m_lockWeapon[4] = false;
		m_lockWeapon[5] = false;
		
		m_lockWeapon[6] = true;
		m_lockWeapon[7] = true;
		m_lockWeapon[8] = false;
		m_lockWeapon[9] = false;
		m_lockWeapon[10] = false;
		m_lockWeapon[11] = false;
		m_lockWeapon[12] = false;
		m_lockWeapon[13] = true;
		m_lockWeapon[14] = true;
		m_lockWeapon[15] = true;
		
		m_lockWeapon[17] = true;
		m_lockWeapon[18] = true;
		m_lockWeapon[19] = false;
		
		m_lockWeapon[21] = true;
		
		m_lockWeapon[23] = true;
		m_lockWeapon[24] = true;
		m_lockWeapon[25] = true;
		
		m_lockWeapon[26] = false;
		
		m_lockWeapon[27] = true;
		m_lockWeapon[28] = true;
		m_lockWeapon[29] = true;
		m_lockWeapon[30] = true;
		m_lockWeapon[31] = true;
		m_lockWeapon[32] = false;
		
		m_lockWeapon[33] = true;
		m_lockWeapon[34] = true;

		// The category panels are children of this object; ShowGoldWeapon looks them up under
		// BuildingGUI instead while they are still null.
		m_explosives = transform.Find("explosives").gameObject;
		m_fireguns = transform.Find("fireguns").gameObject;
		m_meleeweapons = transform.Find("meleeweapons").gameObject;
		m_other = transform.Find("other").gameObject;
		m_other2 = transform.Find("other_2").gameObject;
		
		m_placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
		// Copied to a static field so the static overlay methods can instantiate it.
		m_staticLockPref = m_lockPref;
		if (!IAPManager.HasFullVersion())
		{
			ShowGoldWeapon(true);
		}
	}

	/// <summary>
	/// Places the lock as a sibling of the weapon button, not as a child, 62.5 units right of the
	/// button at a fixed height of 22.5, so every overlay in a panel shares one y. The clone takes
	/// the prefab's name, while MoveBackAtTop and DestroyBack match the literal "lock".
	/// </summary>
	private static void CreateBack(GameObject _weapon)
	{
		GameObject _lock = null;
		
		_lock = Instantiate(m_staticLockPref) as GameObject;
		
		_lock.name = m_staticLockPref.name;
		_lock.transform.SetParent(_weapon.transform.parent);
		_lock.transform.localScale = Vector3.one;
		
		Vector3 pos = _weapon.transform.localPosition;
		pos.x += 62.5f;
		pos.y =  22.5f;
		pos.z = 0f;
		_lock.GetComponent<RectTransform>().localPosition = pos;
		
		_lock.SetActive(true);
	}
	
	/// <summary>
	/// Moving each lock to first sibling makes the UI draw it before the buttons, and so beneath
	/// them.
	/// </summary>
	private static void MoveBackAtTop(GameObject _parent)
	{
		for (int i = 0; i < _parent.transform.childCount; i++)
		{
			GameObject _child = _parent.transform.GetChild(i).gameObject;
			if (_child.name == "lock")
			{
				_child.transform.SetAsFirstSibling();
			}
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the child count and indexes do not shift
	/// during the loop.
	/// </summary>
	private static void DestroyBack(GameObject _parent)
	{
		for (int i = 0; i < _parent.transform.childCount; i++)
		{
			GameObject _child = _parent.transform.GetChild(i).gameObject;
			if (_child.name == "lock")
			{
				Destroy(_child);
			}
		}
	}
	
	/// <summary>
	/// Unlocking also tells the placement grid to allow full-version weapons before the overlays
	/// are removed.
	/// </summary>
	public static void Lock(bool _val)
	{
		isLock = _val;

		if(_val == false)
		{
			m_placementGrid.FullVersionWeapon();
		}

		ShowGoldWeapon(_val);
	}
	
	private static void ShowGoldBack(int _id, Button _weapon, bool _val)
	{
		if (m_lockWeapon[_id])
		{
			Transform _transform = _weapon.transform.Find(m_staticLockPref.name);
			GameObject _lock = null;
			
			if (_transform == null)
			{
				_lock = Instantiate(m_staticLockPref, _weapon.transform) as GameObject;
				_lock.transform.position = Vector3.zero;
				_lock.name = m_staticLockPref.name;
			}
			else
			{
				_lock = _transform.gameObject;
			}
			
			_lock.transform.localScale = Vector3.one;
			Vector3 pos = _lock.GetComponent <RectTransform>().localPosition;
			pos.z = 0;
			_lock.GetComponent<RectTransform>().localPosition = pos;
			
			_lock.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
			_lock.SetActive(_val);
		}
	}

	/// <summary>
	/// With true, creates an overlay for each locked button in the five panels, skipping children
	/// without a WeaponButton. With false, removes every child named "lock" from them.
	/// </summary>
	public static void ShowGoldWeapon(bool _val)
	{
		if (_val)
		{
			// Start may not have run yet; the panels are then found under the BuildingGUI from the
			// Canvas, and with no Canvas nothing is shown.
			if (m_explosives == null)
			{
				GameObject _canvas = GameObject.Find("Canvas");
				if (_canvas == null)
				{
					return;
				}

				BuildingGUI _buildingGUI = _canvas.GetComponent<GUIManager>().GetBuildingGUI();

				m_explosives = _buildingGUI.gameObject.transform.Find("explosives").gameObject;
				m_fireguns = _buildingGUI.gameObject.transform.Find("fireguns").gameObject;
				m_meleeweapons = _buildingGUI.gameObject.transform.Find("meleeweapons").gameObject;
				m_other = _buildingGUI.gameObject.transform.Find("other").gameObject;
				m_other2 = _buildingGUI.gameObject.transform.Find("other_2").gameObject;
			}
			
			GameObject _button = null;
			
			for (int i = 0; i < m_explosives.transform.childCount; ++i)
			{
				_button = m_explosives.transform.GetChild(i).gameObject;

				if (_button.GetComponent<WeaponButton>() == null)
				{
					continue;
				}

				int _id = _button.GetComponent<WeaponButton>().m_weaponId;
				
				if (m_lockWeapon[_id])
				{
					CreateBack(_button);
				}
			}
			
			for (int i = 0; i < m_fireguns.transform.childCount; ++i)
			{
				_button = m_fireguns.transform.GetChild(i).gameObject;
				
				if (_button.GetComponent<WeaponButton>() == null)
				{
					continue;
				}

				int _id = _button.GetComponent<WeaponButton>().m_weaponId;
				
				if (m_lockWeapon[_id])
				{
					CreateBack(_button);
				}
			}
			
			for (int i = 0; i < m_meleeweapons.transform.childCount; ++i)
			{
				_button = m_meleeweapons.transform.GetChild(i).gameObject;
				
				if (_button.GetComponent<WeaponButton>() == null)
				{
					continue;
				}

				int _id = _button.GetComponent<WeaponButton>().m_weaponId;
				
				if (m_lockWeapon[_id])
				{
					CreateBack(_button);
				}
			}
			
			for (int i = 0; i < m_other.transform.childCount; ++i)
			{
				_button = m_other.transform.GetChild(i).gameObject;

				if (_button.GetComponent<WeaponButton>() == null)
				{
					continue;
				}

				int _id = _button.GetComponent<WeaponButton>().m_weaponId;
				
				if (m_lockWeapon[_id])
				{
					CreateBack(_button);
				}
			}
			
			for (int i = 0; i < m_other2.transform.childCount; ++i)
			{
				_button = m_other2.transform.GetChild(i).gameObject;
				
				if (_button.GetComponent<WeaponButton>() == null)
				{
					continue;
				}

				int _id = _button.GetComponent<WeaponButton>().m_weaponId;
				
				if (m_lockWeapon[_id])
				{
					CreateBack(_button);
				}
			}
			
			MoveBackAtTop(m_explosives);
			MoveBackAtTop(m_fireguns);
			MoveBackAtTop(m_meleeweapons);
			MoveBackAtTop(m_other);
			MoveBackAtTop(m_other2);
		}
		else
		{
			DestroyBack(m_explosives);
			DestroyBack(m_fireguns);
			DestroyBack(m_meleeweapons);
			DestroyBack(m_other);
			DestroyBack(m_other2);
		}
	}

	/// <summary>
	/// Reads the weapon type from the object's GridElement and looks it up in the lock table;
	/// objects without a GridElement count as unlocked.
	/// </summary>
	public static bool IsWeaponInLockList(GameObject _weapon)
	{
		bool res = false;

		if (_weapon.GetComponent<GridElement>() != null)
		{
			int _type = _weapon.GetComponent<GridElement>().GetWeaponType();
			
			res = m_lockWeapon[_type];
		}
		
		return res;
	}
}
