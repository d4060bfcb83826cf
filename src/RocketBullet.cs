using UnityEngine;

/// <summary>
/// Homing rocket ("rocketBullet", tagged "bullet"): flies at m_speed and turns toward its ragdoll
/// part, or toward the portal the ragdoll escaped through until it has passed a portal. It blows
/// up on the first living part or wall it touches, hurting everything within m_explotionRadius.
/// Rockets of the rocket fatality (isInFatality) are left out of the portal chase.
/// </summary>
public class RocketBullet : MonoBehaviour
{
	// Weapon id of the rocket launcher (key "rocket").
	private const int WEAPON_ROCKET = 15;

	public GameObject m_explotionPrefab;
	public float m_speed = 5f;
	// How fast the flight turns toward the target: share of the turn made per second.
	public float m_turnRate = 4f;
	public float m_damage = 20f;
	public float m_explotionRadius = 1.5f;
	public float m_explotionImpulse = 3f;

	public bool isInFatality;
	public bool ignogeTeleport;

	private bool m_isExploded;
	private RagdollPart m_part;
	private GameObject m_portal;
	private GameObject m_weapon;
	private Rigidbody2D m_body;
	private RocketBulletManager m_manager;

	public bool isExploded
	{
		get { return m_isExploded; }
	}

	private void Start()
	{
		m_body = GetComponent<Rigidbody2D>();
		if (!isInFatality)
		{
			m_manager = GameObject.Find("Managers").GetComponent<RocketBulletManager>();
			m_manager.AddRocket(this);
		}
	}

	public void SetRagdollPart(RagdollPart _part)
	{
		m_part = _part;
	}

	public void SetTargetPortal(GameObject _portal)
	{
		m_portal = _portal;
	}

	/// <summary>
	/// The launcher, reported as the weapon of the blast.
	/// </summary>
	public void SetWeapon(GameObject _weapon)
	{
		m_weapon = _weapon;
	}

	private void FixedUpdate()
	{
		if (m_isExploded)
		{
			return;
		}

		// Through the portal, the rocket goes back to chasing its part.
		if (ignogeTeleport)
		{
			m_portal = null;
		}

		Vector2 target;
		if (m_portal != null)
		{
			target = m_portal.transform.Find("anchor").position;
		}
		else if (m_part != null)
		{
			target = m_part.transform.position;
		}
		else
		{
			return;
		}

		Vector2 dir = (target - (Vector2)transform.position).normalized;
		float k = Mathf.Clamp(m_turnRate * Time.deltaTime, 0f, 1f);
		Vector2 flight = m_body.velocity.normalized * (1f - k) + dir * k;
		if (flight.magnitude < 0.01f)
		{
			flight = dir;
		}
		m_body.velocity = flight.normalized * m_speed;
		transform.eulerAngles = new Vector3(0f, 0f, LightingSegment.GetAngle(m_body.velocity));
	}

	private void OnCollisionEnter2D(Collision2D _collision)
	{
		if (m_isExploded)
		{
			return;
		}
		bool onRagdoll = _collision.gameObject.tag == Const.PLAYER_TAG;
		if (onRagdoll && _collision.gameObject.GetComponent<RagdollPart>().isDead)
		{
			return;
		}
		if (onRagdoll || _collision.gameObject.tag == Const.WALLS_TAG)
		{
			Explode(onRagdoll);
		}
	}

	private void Explode(bool _onRagdoll)
	{
		m_isExploded = true;
		if (m_manager != null)
		{
			m_manager.RemoveRocket(this);
		}

		if (m_explotionPrefab != null)
		{
			Instantiate(m_explotionPrefab, transform.position, new Quaternion());
		}
		SoundManager.PlaySoundWeapon(null, WeaponSoundType.ROCKET_EXPLODE, 1f, true);

		Ragdoll ragdoll = Game.instance.GetRagdoll();
		if (ragdoll != null)
		{
			Functions.ExplotionDamageAndImpulse(ragdoll, transform.position, m_explotionRadius, m_explotionImpulse, m_damage, WEAPON_ROCKET, m_weapon);
			if (_onRagdoll && !isInFatality)
			{
				Achievement42.Progress(WEAPON_ROCKET);
				Achievement43.Progress();
			}
		}

		Destroy(gameObject);
	}
}
