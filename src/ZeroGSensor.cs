using UnityEngine;

/// <summary>
/// Trigger child "sensor" of a ZeroGravity: a living ragdoll part entering it while playing
/// switches the weapon on.
/// </summary>
public class ZeroGSensor : MonoBehaviour
{
	private ZeroGravity m_zeroGravity;

	public void Init(ZeroGravity _zeroGravity)
	{
		m_zeroGravity = _zeroGravity;
	}

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		if (m_zeroGravity == null || Game.state == Const.GAME_STATE_BUILDING)
		{
			return;
		}
		// ZeroGravity.Trigger itself skips dead parts, a running effect and an empty weapon.
		if (_collider.gameObject.tag == Const.PLAYER_TAG)
		{
			m_zeroGravity.Trigger(_collider.gameObject.GetComponent<RagdollPart>());
		}
	}
}
