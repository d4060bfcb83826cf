using UnityEngine;

/// <summary>
/// Crossbow bolt ("bolt", tagged "bullet", with a Rigidbody2D, a Collider2D and a child "trail").
/// CrossbowBoltManager keeps it nose-first while it flies. The first living part it hits takes
/// the crossbow's damage and carries the bolt stuck in it; a wall stops it where it hit.
/// </summary>
public class BoltCollision : MonoBehaviour
{
	public bool ignogeTeleport;

	private Crossbow m_crossbow;
	private CrossbowBoltManager m_manager;
	private bool m_stuck;

	private void Start()
	{
		m_manager = GameObject.Find("Managers").GetComponent<CrossbowBoltManager>();
		m_manager.AddBolt(gameObject);
	}

	public void SetCrossbow(Crossbow _crossbow)
	{
		m_crossbow = _crossbow;
	}

	public void CopyTrail()
	{
		BulletStat.LeaveTrail(transform);
	}

	private void OnCollisionEnter2D(Collision2D _collision)
	{
		if (m_stuck)
		{
			return;
		}

		GameObject other = _collision.gameObject;
		if (other.tag == Const.PLAYER_TAG)
		{
			RagdollPart part = other.GetComponent<RagdollPart>();
			if (part.isDead)
			{
				return;
			}
			Stick();
			if (m_crossbow != null)
			{
				m_crossbow.DealDamage(part);
				Achievement9.Progress();
				if (ignogeTeleport)
				{
					Achievement10.Progress();
				}
			}
			SoundManager.PlaySoundWeapon(null, WeaponSoundType.CROSSBOW_HIT_RAGDOLL, 1f, true);
			// Stuck in the part, the bolt moves with it.
			transform.parent = other.transform;
			Destroy(GetComponent<Rigidbody2D>());
		}
		else if (other.tag == Const.WALLS_TAG)
		{
			Stick();
			SoundManager.PlaySoundWeapon(null, WeaponSoundType.CROSSBOW_HIT_WALL, 1f, true);
			Rigidbody2D body = GetComponent<Rigidbody2D>();
			body.velocity = Vector2.zero;
			body.angularVelocity = 0f;
			body.isKinematic = true;
		}
	}

	private void Stick()
	{
		m_stuck = true;
		GetComponent<Collider2D>().enabled = false;
		if (m_manager != null)
		{
			m_manager.RemoveBolt(gameObject);
		}
	}
}
