using UnityEngine;

/// <summary>
/// Black hole: once the ragdoll comes within its radius it pulls every living part toward the
/// radius centre and hurts the nearest part on each shot (a level 2 hole also sets it on fire,
/// see RagdollPart.TakeDamage). The pull ends when the ragdoll gets away or the ammo runs out.
/// </summary>
public class Blackhole : BaseWeapon
{
	// Speed change per second toward the centre, given to each living part while pulling.
	public float m_pullForce = 6f;

	private bool m_inAttack;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("blackhole_animation").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true, false);
	}

	protected override void OnShot(RagdollPart _part, float distance)
	{
		base.OnShot(_part, distance);
		if (!m_inAttack)
		{
			m_inAttack = true;
			m_ragdoll.SetInBlackhole(true);
			Achievement47.Progress();
			SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.BLACKHOLE_START, 1f, true);
			if (_audioSource != null)
			{
				SoundManager.SetIdleSound(_audioSource, WeaponSoundType.BLACKHOLE_IDLE, 0.7f);
			}
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (!m_inAttack)
		{
			return;
		}
		Vector2 center = m_radiusRenderer.transform.position;
		var parts = m_ragdoll.GetPartsOfRagdoll();
		for (int i = 0; i < parts.Count; i++)
		{
			Vector2 dir = (center - (Vector2)parts[i].transform.position).normalized;
			parts[i].rigidbody.velocity += dir * m_pullForce * Time.deltaTime;
		}
	}

	protected override void StopAttaking()
	{
		base.StopAttaking();
		Release();
	}

	protected override void ResetForBuildingMode()
	{
		Release();
	}

	private void Release()
	{
		if (!m_inAttack)
		{
			return;
		}
		m_inAttack = false;
		m_ragdoll.SetInBlackhole(false);
		if (_audioSource != null)
		{
			_audioSource.Stop();
			SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.BLACKHOLE_END, 1f, true);
		}
	}
}
