/*
 * A trigger three parents below a Stake that hands each live Player-tagged part entering it to
 * Stake.Fixing.
 */
using UnityEngine;

public class StakeFixSensor : MonoBehaviour {
	private Stake m_stake;
	//--------------------------------------
	void Start () 
	{
		m_stake = transform.parent.parent.parent.gameObject.GetComponent<Stake>();
	}
	//----------------------------------
	void OnTriggerEnter2D(Collider2D _collider)
	{
		
		if (_collider.gameObject.tag == "Player" && _collider.gameObject.GetComponent<RagdollPart>().isDead == false)
		{
			m_stake.Fixing(_collider.gameObject);
		}
	}
}
