using UnityEngine;

/// <summary>
/// Hit values of a projectile tagged "bullet": the first living part it touches takes m_damage
/// and a push of m_impulse (RagdollPart turns m_isActive off, so it hurts once), counted as a hit
/// of weapon m_type. A portal passes it once: after the first pass it is ignored.
/// </summary>
public class BulletStat : MonoBehaviour
{
	public bool m_isActive = true;
	public float m_impulse;
	public float m_damage;
	public WEAPON m_type;

	private bool m_ignoreTeleport;

	public bool GetIgnoreTeleport()
	{
		return m_ignoreTeleport;
	}

	public void SetIgnoreTeleport(bool _val)
	{
		m_ignoreTeleport = _val;
	}

	/// <summary>
	/// For projectiles with a child "trail" [TrailRenderer] that jump through a portal: the old trail
	/// is left behind at the entry to fade out, and a fresh copy goes on with the projectile, so no
	/// streak is drawn between the two portals.
	/// </summary>
	public static void LeaveTrail(Transform _bullet)
	{
		Transform trail = _bullet.Find("trail");
		if (trail == null)
		{
			return;
		}
		GameObject copy = Instantiate(trail.gameObject, _bullet);
		copy.name = "trail";
		copy.transform.localPosition = trail.localPosition;
		trail.parent = null;
		Destroy(trail.gameObject, trail.GetComponent<TrailRenderer>().time);
	}
}
