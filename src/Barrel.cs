using UnityEngine;

/// <summary>
/// Rocket barrel: a living part touching it (its trigger collider) straps the ragdoll on, and the
/// barrel flies off its mount at m_speed, carrying the ragdoll (Ragdoll.isOnRocket / rocket). It
/// blows up on a wall or after m_flyTime, and the blast sets the ragdoll on fire (a GASSING hit).
/// A portal turns it (ChangeDirection). One flight per round; building mode puts it back.
/// </summary>
public class Barrel : BaseWeapon
{
	public GameObject m_explotionPrefab;
	public float m_speed = 6f;
	public float m_flyTime = 3f;
	public float m_explotionRadius = 2f;
	public float m_explotionImpulse = 5f;

	private bool m_flying;
	private bool m_exploded;
	private float m_currFlyTime;
	private Vector2 m_direction;
	private Vector3 m_homePosition;
	private Vector3 m_homeAngles;

	protected override void Start()
	{
		base.Start();
		m_needFollowRagdollParts = false;
		m_weaponObj = transform.Find("barrel_animation").gameObject;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		m_grid.SetZonesVisible(true);
	}

	protected override void OnTriggerEnter2D(Collider2D _collider)
	{
		base.OnTriggerEnter2D(_collider);
		if (Game.state == Const.GAME_STATE_BUILDING)
		{
			return;
		}
		if (m_flying)
		{
			if (_collider.gameObject.tag == Const.WALLS_TAG)
			{
				Explode();
			}
			return;
		}
		if (m_exploded || m_ammo <= 0 || _collider.gameObject.tag != Const.PLAYER_TAG)
		{
			return;
		}
		RagdollPart part = _collider.gameObject.GetComponent<RagdollPart>();
		Ragdoll ragdoll = part.GetRagdoll();
		// A ragdoll already held by something else is not taken.
		if (!part.isDead && !ragdoll.isOnRocket && !ragdoll.isOnStake && !ragdoll.isOnHook && !ragdoll.isInDeathRay)
		{
			TakeOff(ragdoll);
		}
	}

	/// <summary>
	/// The barrel flies away from its wall: up from the floor, down from the ceiling, right from
	/// the left wall, left from the right wall.
	/// </summary>
	private void TakeOff(Ragdoll _ragdoll)
	{
		m_flying = true;
		m_currFlyTime = 0;
		m_ammo--;
		m_homePosition = transform.position;
		m_homeAngles = transform.eulerAngles;
		_ragdoll.isOnRocket = true;
		_ragdoll.rocket = gameObject;
		Achievement49.Progress();
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.BARREL_ROCKET_ATTACH, 1f, true);
		if (_audioSource != null)
		{
			SoundManager.SetIdleSound(_audioSource, WeaponSoundType.BARREL_ROCKET_FLY, 0.8f);
		}

		switch (m_gridElement.GetMyPlacement())
		{
			case 4:
				ChangeDirection(Vector2.down, 3);
				break;
			case 2:
				ChangeDirection(Vector2.right, 0);
				break;
			case 3:
				ChangeDirection(Vector2.left, 2);
				break;
			default:
				ChangeDirection(Vector2.up, 1);
				break;
		}
	}

	/// <summary>
	/// New flight direction; dirIndex counts quarter turns from right (0 right, 1 up, 2 left,
	/// 3 down), and the barrel, drawn nose up, is turned to match.
	/// </summary>
	public void ChangeDirection(Vector2 dir, int dirIndex)
	{
		m_direction = dir.normalized;
		transform.eulerAngles = new Vector3(0f, 0f, (dirIndex - 1) * 90f);
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (!m_flying)
		{
			return;
		}

		Vector2 step = m_direction * m_speed * Time.deltaTime;
		transform.position += (Vector3)step;
		Achievement41.Progress(step.magnitude);

		// The ragdoll's body rides on the barrel and keeps its speed for when it is let go.
		m_ragdoll.SetPosition(transform.position);
		var parts = m_ragdoll.GetPartsOfRagdoll();
		for (int i = 0; i < parts.Count; i++)
		{
			parts[i].rigidbody.velocity = m_direction * m_speed;
		}

		m_currFlyTime += Time.deltaTime;
		if (m_currFlyTime > m_flyTime)
		{
			Explode();
		}
	}

	private void Explode()
	{
		m_flying = false;
		m_exploded = true;
		m_ragdoll.isOnRocket = false;
		m_ragdoll.rocket = null;
		if (_audioSource != null)
		{
			_audioSource.Stop();
		}
		SoundManager.PlaySoundWeapon(null, WeaponSoundType.BARREL_ROCKET_EXPLODE, 1f, true);
		if (m_explotionPrefab != null)
		{
			Instantiate(m_explotionPrefab, transform.position, new Quaternion());
		}
		Functions.ExplotionDamageAndImpulse(m_ragdoll, transform.position, m_explotionRadius, m_explotionImpulse, m_damage, m_gridElement.GetWeaponType(), gameObject);
		m_weaponObj.SetActive(false);
	}

	/// <summary>
	/// Its root collider, off in play mode for the other weapons, is the trigger the ragdoll
	/// touches.
	/// </summary>
	protected override void ResetForPlayMode()
	{
		m_collider.enabled = true;
		m_collider.isTrigger = true;
	}

	/// <summary>
	/// Back on its mount, whole, with the ragdoll let go if it still rides.
	/// </summary>
	protected override void ResetForBuildingMode()
	{
		if (m_flying || m_exploded)
		{
			if (m_ragdoll.rocket == gameObject)
			{
				m_ragdoll.isOnRocket = false;
				m_ragdoll.rocket = null;
			}
			transform.position = m_homePosition;
			transform.eulerAngles = m_homeAngles;
		}
		m_flying = false;
		m_exploded = false;
		m_weaponObj.SetActive(true);
	}
}
