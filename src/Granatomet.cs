using UnityEngine;

/// <summary>
/// Grenade launcher (weapon 30): throws grenades (GranatometBullet) that burst on the ragdoll; at
/// level 2 they grow stronger with every bounce.
/// </summary>
public class Granatomet : ProjectileWeapon
{
	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("granatomet_animation").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Launch("grenade").GetComponent<GranatometBullet>().Init(m_lvl);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.GRENADEGUN_SHOOT, 1f, true);
	}
}
