using UnityEngine;

/// <summary>
/// Disco ball: hangs from the ceiling and, once a part comes within its reach, gets the disco
/// going (its lights, its music, Achievement78's disco and Achievement77's clock) and turns its
/// beam ("disco_animation/ray") on the nearest part every m_attackDelay: a SAWN hit, which sears
/// and burns the part. A wall, or
/// a portal's "wallsForDisco", between the ball and the part blocks the beam. The level 2 ball
/// shines brighter: more damage and its own music. The disco stops when the ragdoll gets away, the
/// ammo is spent or the round ends.
/// </summary>
public class Disco : BaseWeapon
{
	private Animator m_animator;
	private GameObject m_ray;
	private bool m_playing;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("disco_animation").gameObject;
		m_animator = m_weaponObj.GetComponent<Animator>();
		m_ray = m_weaponObj.transform.Find("ray").gameObject;
		m_ray.SetActive(false);
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
		{
			case 1:
				break;
			case 2:
				m_damage = m_baseDamage * 1.5f;
				break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override float Follow(RagdollPart _part)
	{
		return FollowAsFireWeapon(_part);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		if (IsBeamBlocked(_part))
		{
			return;
		}
		if (!m_playing)
		{
			StartDisco();
		}
		// The beam reaches from the ball to the part.
		m_ray.transform.localScale = new Vector3(distance, 1f, 1f);
		base.Attack(_part, distance);
	}

	private bool IsBeamBlocked(RagdollPart _part)
	{
		Vector2 from = m_weaponObj.transform.position;
		Vector2 aim = (Vector2)_part.transform.position - from;
		RaycastHit2D hit = Physics2D.Raycast(from, aim, aim.magnitude, LayerMask.GetMask("walls"));
		return hit.collider && (hit.collider.gameObject.tag == Const.WALLS_TAG || hit.collider.gameObject.tag == "wallsForDisco");
	}

	private void StartDisco()
	{
		m_playing = true;
		m_animator.SetBool("disco", true);
		m_ray.SetActive(true);
		SoundManager.SetIdleSound(_audioSource, m_lvl == 2 ? WeaponSoundType.DISCO_UPGRADE_IDLE : WeaponSoundType.DISCO_IDLE, 0.7f);
		Achievement78.TrigerDisco();
		Achievement77.Start();
	}

	private void StopDisco()
	{
		if (!m_playing)
		{
			return;
		}
		m_playing = false;
		m_animator.SetBool("disco", false);
		m_ray.SetActive(false);
		_audioSource.Stop();
		Achievement77.Stop();
	}

	protected override void StopAttaking()
	{
		base.StopAttaking();
		StopDisco();
	}

	protected override void ResetForBuildingMode()
	{
		StopDisco();
	}
}
