using UnityEngine;

/// <summary>
/// Ice bullet of an icegun: shatters on whatever it touches; a living ragdoll part it hits is
/// handed to the gun.
/// </summary>
public class IceCollision : MonoBehaviour
{
	private icegun m_gun;

	public void SetGun(icegun _gun)
	{
		m_gun = _gun;
	}

	private void OnCollisionEnter2D(Collision2D _collision)
	{
		if (_collision.gameObject.tag == Const.PLAYER_TAG && m_gun != null)
		{
			RagdollPart part = _collision.gameObject.GetComponent<RagdollPart>();
			if (!part.isDead)
			{
				m_gun.DealDamage(part);
			}
		}
		Destroy(gameObject);
	}
}
