using UnityEngine;

/// <summary>
/// Crossbow (weapon 4): shoots bolts (BoltCollision) at the ragdoll; a bolt that hits a living
/// part deals the crossbow's damage.
/// </summary>
public class Crossbow : ProjectileWeapon
{
	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("crossbow_animation").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		if (m_lvl == 2)
		{
			m_damage = m_baseDamage * 1.5f;
			m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Launch("bolt").GetComponent<BoltCollision>().SetCrossbow(this);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.CROSSBOW_SHOOT, 1f, true);
	}

	/// <summary>
	/// Called by a bolt that hit the part.
	/// </summary>
	public void DealDamage(RagdollPart _part)
	{
		Achievement11.Progress(m_ragdoll.DealDamage(_part.GetPartType(), m_damage, m_gridElement.GetWeaponType(), ((Vector2)m_lastAim).normalized, false, gameObject));
	}
}
