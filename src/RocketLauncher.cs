using UnityEngine;

/// <summary>
/// Rocket launcher (weapon 15): fires homing rockets (RocketBullet) at the part it aims at; a
/// rocket's blast deals the launcher's damage.
/// </summary>
public class RocketLauncher : ProjectileWeapon
{
	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("rocket_animation").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		if (m_lvl == 2)
		{
			m_damage = m_baseDamage * 1.3f;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		RocketBullet rocket = Launch("rocketBullet").GetComponent<RocketBullet>();
		rocket.m_speed = m_projectileSpeed;
		rocket.m_damage = m_damage;
		rocket.SetRagdollPart(_part);
		rocket.SetWeapon(gameObject);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.ROCKETLAUNCHER_LAUNCH, 1f, true);
	}
}
