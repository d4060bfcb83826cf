using UnityEngine;

/// <summary>
/// Saw blade shot by a Sawgun ("suriken", tagged "bullet", with a Rigidbody2D and a child
/// "trail"). In flight it cuts the first living part it meets with the gun's full damage. A blade
/// of a level 2 gun that hits a wall sticks in it and cuts every part that touches it for a third
/// of the damage; other blades just drop away. Blades stay until the gun goes back to building.
/// </summary>
public class Suriken : MonoBehaviour
{
	public bool ignogeTeleport;

	private Sawgun m_sawgun;
	private int m_lvl = 1;
	private bool m_flying = true;
	private bool m_onWall;

	public void Init(int lvl)
	{
		m_lvl = lvl;
	}

	public void SetSawgun(Sawgun _sawgun)
	{
		m_sawgun = _sawgun;
	}

	public void CopyTrail()
	{
		BulletStat.LeaveTrail(transform);
	}

	private void OnCollisionEnter2D(Collision2D _collision)
	{
		GameObject other = _collision.gameObject;
		if (other.tag == Const.PLAYER_TAG)
		{
			RagdollPart part = other.GetComponent<RagdollPart>();
			if (part.isDead || m_sawgun == null || !(m_flying || m_onWall))
			{
				return;
			}
			m_sawgun.DealDamage(part, m_onWall);
			m_flying = false;
			SoundManager.PlaySoundWeapon(null, WeaponSoundType.SHURIKEN_HIT_RAGDOLL, 1f, true);
		}
		else if (other.tag == Const.WALLS_TAG && m_flying)
		{
			m_flying = false;
			SoundManager.PlaySoundWeapon(null, WeaponSoundType.SHURIKEN_HIT_WALL, 1f, true);
			if (m_lvl == 2)
			{
				m_onWall = true;
				Rigidbody2D body = GetComponent<Rigidbody2D>();
				body.velocity = Vector2.zero;
				body.angularVelocity = 0f;
				body.isKinematic = true;
			}
		}
	}
}
