using UnityEngine;

/// <summary>
/// Acid gun (weapon 31): spits acid drops (AcidBullet with a BulletStat) that poison what they
/// splash; a level 2 gun splashes wider.
/// </summary>
public class AcidGun : ProjectileWeapon
{
	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("acid_animation").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		if (m_lvl == 2)
		{
			m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		GameObject acid = Launch("acid");
		BulletStat stat = acid.GetComponent<BulletStat>();
		stat.m_damage = m_damage;
		stat.m_type = (WEAPON)m_gridElement.GetWeaponType();
		acid.GetComponent<AcidBullet>().Init(m_lvl);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.POISONGUN_SHOOT, 1f, true);
	}
}
