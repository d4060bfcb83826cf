using UnityEngine;

/// <summary>
/// One weapon's cell on the upgrades screen; its button shows the weapon's next upgrade and marks
/// the cell with its "selection" child. Its "progresor" lights a dot per upgrade the weapon holds.
/// </summary>
public class WeaponInfoForUpgrade : MonoBehaviour
{
	public int m_weaponId;

	private UpgradesGUI m_upgrades;
	private UpgradesProgressor m_progressor;

	void Start()
	{
		m_upgrades = GetComponentInParent<UpgradesGUI>();
		m_progressor = transform.Find("progresor").GetComponent<UpgradesProgressor>();
	}

	/// <summary>
	/// Refreshed every frame the cell is shown, as the screen refreshes its euros, so a buy or a
	/// reset shows at once.
	/// </summary>
	void Update()
	{
		m_progressor.SetProgress(m_upgrades.GetWeaponLevel(m_weaponId) - 1);
	}

	/// <summary>
	/// The cell button's action. The description clears every cell's selection first.
	/// </summary>
	public void ShowInfo()
	{
		GetComponentInParent<UpgradesGUI>().SetWeaponUpgradeDescription(m_weaponId);
		transform.Find("selection").gameObject.SetActive(true);
	}
}
