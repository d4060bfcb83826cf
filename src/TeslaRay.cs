using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger child "ray" of the main Tesla coil, sized by the coil to the stretch between the pair.
/// While playing, a living part inside it is struck every m_attackDelay of the coil as long as the
/// coil has ammo; each strike is the coil's attack (lightning, SHOCK damage).
/// </summary>
public class TeslaRay : MonoBehaviour
{
	private Tesla m_tesla;
	private List<RagdollPart> m_parts = new List<RagdollPart>();
	private float m_currTime;

	public void SetTesla(Tesla _tesla)
	{
		m_tesla = _tesla;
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
		if (m_tesla == null || Game.state != "play" || m_parts.Count == 0 || !m_tesla.HaveAmmo())
		{
			return;
		}
		if (m_currTime >= m_tesla.m_attackDelay)
		{
			m_currTime = 0f;
			RagdollPart part = m_parts[0];
			m_tesla.AttackFromSensor(part, Vector2.Distance(transform.position, part.transform.position));
		}
	}
}
