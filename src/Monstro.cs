using UnityEngine;

/// <summary>
/// The monster. Its body is the child "Bugs" (Rigidbody2D, Collider2D, tagged "bullet", with a
/// BulletStat): while playing it jumps at the ragdoll every m_attackDelay, and a living part it
/// touches takes its bite through the BulletStat. After each bite the next is armed a jump later,
/// and every bite costs one ammo; with none left the monster dies. A flamethrower burns it to
/// death, an icegun freezes it for m_freezTime, a spring throws it (AddImpulse).
/// </summary>
public class Monstro : BaseWeapon
{
	public float m_jumpImpulse = 6f;
	public float m_freezTime = 3f;

	private GameObject m_bugs;
	private Rigidbody2D m_body;
	private BulletStat m_bite;
	private Vector3 m_homePosition;
	private float m_jumpTime;
	private float m_frozenTime;
	private bool m_dead;
	private bool m_biting;

	protected override void Start()
	{
		base.Start();
		m_needFollowRagdollParts = false;
		m_weaponObj = transform.Find("Bugs").gameObject;
		m_bugs = m_weaponObj;
		m_body = m_bugs.GetComponent<Rigidbody2D>();
		m_bite = m_bugs.GetComponent<BulletStat>();
		m_homePosition = m_bugs.transform.localPosition;
		m_body.isKinematic = true;
		m_bite.m_isActive = false;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true);
	}

	protected override void ResetForPlayMode()
	{
		m_body.isKinematic = false;
		m_bite.m_damage = m_damage;
		m_bite.m_type = (WEAPON)m_gridElement.GetWeaponType();
		m_bite.m_isActive = true;
		m_biting = true;
		m_jumpTime = 0;
	}

	protected override void ResetForBuildingMode()
	{
		m_dead = false;
		m_frozenTime = 0;
		m_bugs.SetActive(true);
		m_bugs.transform.localPosition = m_homePosition;
		m_bugs.transform.localEulerAngles = Vector3.zero;
		m_body.velocity = Vector2.zero;
		m_body.isKinematic = true;
		m_bite.m_isActive = false;
		m_bite.SetIgnoreTeleport(false);
		m_biting = false;
	}

	protected override void Update()
	{
		base.Update();
		if (Game.state == Const.GAME_STATE_BUILDING || m_dead)
		{
			return;
		}

		// RagdollPart switches the bite off when it lands.
		if (m_biting && !m_bite.m_isActive)
		{
			m_biting = false;
			m_ammo--;
			Achievement106.Progress();
			SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.MONSTER_ATTACK, 1f, true);
			if (m_ammo <= 0)
			{
				Die();
				return;
			}
		}

		if (m_frozenTime > 0)
		{
			m_frozenTime -= Time.deltaTime;
			return;
		}

		m_jumpTime += Time.deltaTime;
		if (m_jumpTime > m_attackDelay)
		{
			m_jumpTime = 0;
			Jump();
		}
	}

	/// <summary>
	/// A leap at the ragdoll's body, aimed a little upward; it also arms the next bite.
	/// </summary>
	private void Jump()
	{
		m_bite.m_isActive = true;
		m_biting = true;
		Vector2 dir = (Vector2)(m_ragdoll.mainBody.GetPosition() - m_bugs.transform.position);
		dir = dir.normalized + Vector2.up * 0.5f;
		m_body.AddForce(dir.normalized * m_jumpImpulse, ForceMode2D.Impulse);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.MONSTER_JUMP, 1f, true);
	}

	public void AddImpulse(Vector2 _impulse)
	{
		m_body.AddForce(_impulse, ForceMode2D.Impulse);
	}

	public void Burn()
	{
		if (!m_dead && Game.state != Const.GAME_STATE_BUILDING)
		{
			Achievement39.Progress();
			Die();
		}
	}

	public void Freez()
	{
		if (!m_dead && Game.state != Const.GAME_STATE_BUILDING)
		{
			m_frozenTime = m_freezTime;
			m_body.velocity = Vector2.zero;
			Achievement105.Progress();
		}
	}

	/// <summary>
	/// The body has come out of this portal: it lands there and waits a full jump before leaping
	/// again, so it does not dive straight back in.
	/// </summary>
	public void Teleportation(GameObject _portal)
	{
		m_jumpTime = 0;
		Achievement107.Progress();
	}

	private void Die()
	{
		m_dead = true;
		m_bite.m_isActive = false;
		m_biting = false;
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.MONSTER_DIE, 1f, true);
		m_bugs.SetActive(false);
	}
}
