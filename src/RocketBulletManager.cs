using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On "Managers". Knows the homing rockets in flight, so that when the ragdoll dives into a portal
/// they follow it there instead of turning to where it vanished.
/// </summary>
public class RocketBulletManager : MonoBehaviour
{
	private List<RocketBullet> m_rockets = new List<RocketBullet>();

	public void AddRocket(RocketBullet _rocket)
	{
		m_rockets.Add(_rocket);
	}

	public void RemoveRocket(RocketBullet _rocket)
	{
		m_rockets.Remove(_rocket);
	}

	/// <summary>
	/// Sends every live rocket into the portal the ragdoll entered. A rocket that has already used
	/// a portal cannot pass one again, so it keeps chasing the ragdoll.
	/// </summary>
	public void ChangeTarget(GameObject _portal)
	{
		m_rockets.RemoveAll(r => r == null);
		for (int i = 0; i < m_rockets.Count; i++)
		{
			if (!m_rockets[i].isExploded && !m_rockets[i].isInFatality && !m_rockets[i].ignogeTeleport)
			{
				m_rockets[i].SetTargetPortal(_portal);
			}
		}
	}
}
