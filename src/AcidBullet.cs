using UnityEngine;

/// <summary>
/// Acid drop of the acid gun ("acid", tagged "bullet", with BulletStat of type POISON and a child
/// "trail"). The part it hits takes the BulletStat hit (RagdollPart starts the acid); on any
/// contact the drop bursts and poisons every living part within m_splashRadius. A level 2 gun
/// splashes twice as wide.
/// </summary>
public class AcidBullet : MonoBehaviour
{
	public float m_splashRadius = 1f;

	private int m_lvl = 1;
	private bool m_splashed;

	public void Init(int lvl)
	{
		m_lvl = lvl;
	}

	/// <summary>
	/// Called when the drop jumps through a portal.
	/// </summary>
	public void Teleportation()
	{
		BulletStat.LeaveTrail(transform);
	}

	private void OnCollisionEnter2D(Collision2D _collision)
	{
		if (m_splashed)
		{
			return;
		}
		m_splashed = true;

		if (_collision.gameObject.tag == Const.PLAYER_TAG)
		{
			_collision.gameObject.GetComponent<RagdollPart>().PlayAcidSound();
			Achievement94.Progress();
		}
		else
		{
			SoundManager.PlaySoundWeapon(null, m_lvl == 2 ? WeaponSoundType.POISONGUN_UPGRADE_HIT_WALL : WeaponSoundType.POISONGUN_HIT_WALL, 1f, true);
		}

		Ragdoll ragdoll = Game.instance.GetRagdoll();
		if (ragdoll != null)
		{
			ragdoll.PutOnPoison(transform.position, m_lvl == 2 ? m_splashRadius * 2f : m_splashRadius);
		}
		Destroy(gameObject);
	}
}
