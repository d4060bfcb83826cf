using UnityEngine;

/// <summary>
/// Icon of a weapon along the health bar (HealthGUI weapons_1, with an Image): HealthGUI opens the
/// weapon and hides the icon once the damage passes it. An icon whose weapon is already open hides
/// itself at start, so it is not opened, with its popup, a second time.
/// </summary>
public class WeaponUnlockIcon : MonoBehaviour
{
	public int m_weaponId;

	void Start()
	{
		if (GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI().IsWeaponOpened(m_weaponId))
		{
			gameObject.SetActive(false);
		}
	}
}
