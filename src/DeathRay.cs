using UnityEngine;

/// <summary>
/// Death ray: aims like the guns, and its first hit catches the ragdoll, holding every living part
/// where it is (Ragdoll.isInDeathRay / deathRay) while each further hit burns the part it aims
/// at. It lets go when its ammo is spent, when it loses the target, when the ragdoll is teleported
/// away (StopDealDamage) and on building mode. The beam is the child deathray_animation/ray.
/// </summary>
public class DeathRay : BaseWeapon
{
	private GameObject m_ray;
	private bool m_holding;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("deathray_animation").gameObject;
		m_ray = m_weaponObj.transform.Find("ray").gameObject;
		m_ray.SetActive(false);
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true, false);
	}

	protected override float Follow(RagdollPart _part)
	{
		return FollowAsFireWeapon(_part);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Ragdoll ragdoll = _part.GetRagdoll();
		// Another ray already holds the ragdoll, or it rides a rocket.
		if (!m_holding && (ragdoll.isInDeathRay || ragdoll.isOnRocket))
		{
			return;
		}
		if (!m_holding)
		{
			Catch(ragdoll);
		}
		base.Attack(_part, distance);
		if (m_ammo <= 0)
		{
			StopDealDamage();
		}
	}

	private void Catch(Ragdoll _ragdoll)
	{
		m_holding = true;
		_ragdoll.isInDeathRay = true;
		_ragdoll.deathRay = gameObject;
		var parts = _ragdoll.GetPartsOfRagdoll();
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i].rigidbody.velocity = Vector2.zero;
			parts[i].FreezPos();
		}
		m_ray.SetActive(true);
		Achievement86.Start();
		if (_audioSource != null)
		{
			SoundManager.SetIdleSound(_audioSource, WeaponSoundType.DEATHRAY_IDLE, 0.7f);
		}
	}

	/// <summary>
	/// Lets the ragdoll go: the parts move freely again and no more damage is dealt until the ray
	/// catches it anew.
	/// </summary>
	public void StopDealDamage()
	{
		if (!m_holding)
		{
			return;
		}
		m_holding = false;
		Achievement86.Stop();
		if (m_ragdoll.deathRay == gameObject)
		{
			m_ragdoll.isInDeathRay = false;
			m_ragdoll.deathRay = null;
			m_ragdoll.ResetConstraints();
		}
		m_ray.SetActive(false);
		if (_audioSource != null && _audioSource.isPlaying)
		{
			_audioSource.Stop();
		}
	}

	protected override void StopAttaking()
	{
		base.StopAttaking();
		StopDealDamage();
	}

	protected override void ResetForBuildingMode()
	{
		StopDealDamage();
	}
}
