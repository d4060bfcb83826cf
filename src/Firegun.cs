using UnityEngine;

/// <summary>
/// Flamethrower: aims at the ragdoll like the other guns and burns it while it is in range. Each
/// hit is a FIREGUN hit, which sets the part on fire (3 s at level 2). The flame is the particle
/// system firegun_animation/fire; a FireMonsterSensor beside it (firegun_animation/sensor) burns a
/// monster in the flame.
/// </summary>
public class Firegun : BaseWeapon
{
	private ParticleSystem m_fire;
	private bool m_inAttack;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("firegun_animation").gameObject;
		m_fire = m_weaponObj.transform.Find("fire").GetComponent<ParticleSystem>();
		m_fire.Stop();
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
		{
			case 1:
				break;
			case 2:
				// The longer burn of level 2 is given in RagdollPart.TakeDamage.
				m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
				break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override float Follow(RagdollPart _part)
	{
		return FollowAsFireWeapon(_part);
	}

	protected override void OnShot(RagdollPart _part, float distance)
	{
		base.OnShot(_part, distance);
		Flame(true);
		if (m_ammo == 0 && m_grid.GetBlock() != null && transform.parent == m_grid.GetBlock().transform)
			Achievement34.Progress(m_gridElement.GetWeaponType());
	}

	protected override void StopAttaking()
	{
		base.StopAttaking();
		Flame(false);
	}

	protected override void ResetForBuildingMode()
	{
		Flame(false);
	}

	/// <summary>
	/// The flame and its roar start once per run of shots; the end sound plays only after a run.
	/// </summary>
	private void Flame(bool _on)
	{
		if (_on && !m_inAttack)
		{
			m_fire.Play();
			if (_audioSource != null)
			{
				SoundManager.SetIdleSound(_audioSource, WeaponSoundType.FIREGUN_IDLE, 0.7f);
			}
		}
		else if (!_on && m_inAttack)
		{
			m_fire.Stop();
			if (_audioSource != null)
			{
				_audioSource.Stop();
				SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.FIREGUN_END, 0.7f, true);
			}
		}
		m_inAttack = _on;
	}
}
