using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger child "ray" of a MiniLaser; the main laser of a pair sizes it to the beam to its
/// partner. While playing, a living part in the beam is burnt every m_attackDelay of the laser as
/// long as the laser has ammo; each burn is the laser's attack, which also spends the partner's
/// ammo.
/// </summary>
public class MinilaserRay : MonoBehaviour
{
	private MiniLaser m_laser;
	private List<RagdollPart> m_parts = new List<RagdollPart>();
	private float m_currTime;

	public void SetLaser(MiniLaser _laser)
	{
		m_laser = _laser;
	}

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == Const.PLAYER_TAG && !m_parts.Contains(_collider.gameObject.GetComponent<RagdollPart>()))
		{
			m_parts.Add(_collider.gameObject.GetComponent<RagdollPart>());
		}
	}

	private void OnTriggerExit2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == Const.PLAYER_TAG)
		{
			m_parts.Remove(_collider.gameObject.GetComponent<RagdollPart>());
		}
	}

	private void Update()
	{
		m_parts.RemoveAll(p => p == null || p.isDead);
		m_currTime += Time.deltaTime;
		if (m_laser == null || Game.state != "play" || m_parts.Count == 0 || !m_laser.HaveAmmo())
		{
			return;
		}
		if (m_currTime >= m_laser.m_attackDelay)
		{
			m_currTime = 0f;
			RagdollPart part = m_parts[0];
			m_laser.AttackFromSensor(part, Vector2.Distance(transform.position, part.transform.position));
		}
	}
}
