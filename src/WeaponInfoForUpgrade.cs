using UnityEngine;

/// <summary>
/// One weapon's cell on the upgrades screen; its button shows the weapon's next upgrade and marks
/// the cell with its "selection" child.
/// </summary>
public class WeaponInfoForUpgrade : MonoBehaviour
{
	public int m_weaponId;

	/// <summary>
	/// The cell button's action. The description clears every cell's selection first.
	/// </summary>
	public void ShowInfo()
	{
		GetComponentInParent<UpgradesGUI>().SetWeaponUpgradeDescription(m_weaponId);
		transform.Find("selection").gameObject.SetActive(true);
	}
}
