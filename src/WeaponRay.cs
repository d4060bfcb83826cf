using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A weapon's trigger child "ray", sized by the weapon to the stretch it covers. While playing, a
/// living part inside it is hit every m_attackDelay of the weapon as long as the weapon has ammo;
/// each hit is the weapon's own attack.
/// </summary>
public class WeaponRay : MonoBehaviour
{
	protected BaseWeapon m_weapon;
	private List<RagdollPart> m_parts = new List<RagdollPart>();
	private float m_currTime;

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
		if (m_weapon == null || Game.state != "play" || m_parts.Count == 0 || !m_weapon.HaveAmmo())
		{
			return;
		}
		if (m_currTime >= m_weapon.m_attackDelay)
		{
			m_currTime = 0f;
			RagdollPart part = m_parts[0];
			m_weapon.AttackFromSensor(part, Vector2.Distance(transform.position, part.transform.position));
		}
	}
}
