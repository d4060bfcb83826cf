using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// For the room selected in the load menu, shows the icon of every weapon the room needs that the
/// player lacks: not opened (weapons_check) or not upgraded as far (upgrades_check).
/// </summary>
public class WeaponsChecker : MonoBehaviour
{
	/// <summary>
	/// Icon template with an Image, cloned under this object for each weapon missing.
	/// </summary>
	public GameObject m_iconPrefab;
	/// <summary>
	/// Weapon icons by weapon id.
	/// </summary>
	public List<Sprite> m_weaponIcons = new List<Sprite>();

	private List<GameObject> m_icons = new List<GameObject>();

	/// <summary>
	/// Both arrays are indexed by weapon id.
	/// </summary>
	public void UpdateIcons(bool[] canBuild, bool[] used)
	{
		List<int> missing = new List<int>();
		for (int id = 0; id < used.Length; ++id)
		{
			if (used[id] && !canBuild[id])
			{
				missing.Add(id);
			}
		}
		ShowIcons(missing);
	}

	/// <summary>
	/// Upgrade levels by weapon id: the player's and the room's.
	/// </summary>
	public void UpdateIconsFromLists(List<int> userLevels, List<int> usedLevels)
	{
		List<int> missing = new List<int>();
		for (int id = 0; id < usedLevels.Count; ++id)
		{
			if (usedLevels[id] > userLevels[id])
			{
				missing.Add(id);
			}
		}
		ShowIcons(missing);
	}

	/// <summary>
	/// True when nothing is missing.
	/// </summary>
	public bool CanBeLoaded()
	{
		return m_icons.Count == 0;
	}

	private void ShowIcons(List<int> ids)
	{
		for (int i = 0; i < m_icons.Count; ++i)
		{
			Destroy(m_icons[i]);
		}
		m_icons.Clear();

		for (int i = 0; i < ids.Count; ++i)
		{
			GameObject icon = Instantiate(m_iconPrefab, transform);
			icon.GetComponent<Image>().sprite = m_weaponIcons[ids[i]];
			icon.SetActive(true);
			m_icons.Add(icon);
		}
	}
}
