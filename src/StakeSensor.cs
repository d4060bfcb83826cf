/*
 * A trigger child of a Stake with two roles chosen by object name: sensorDeleteJoints releases a
 * pinned body once jointCanBeDestroy allows, and any other name starts a pierce.
 */
using UnityEngine;

public class StakeSensor : MonoBehaviour 
{
	private Stake m_stake;
	private Ragdoll m_ragdoll;
	//-------------------------------------------
	void Start ()
	{
		m_stake = transform.parent.gameObject.GetComponent<Stake>();
	}
	//------------------------------------
	void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player"  && _collider.gameObject.GetComponent<RagdollPart>().isDead == false)
		{
			if (gameObject.name == "sensorDeleteJoints")
			{
				if (m_stake.jointCanBeDestroy)
				m_stake.DeleteJoints();
			}
			else
			 m_stake.Pierce(_collider.gameObject);
		}
	}
}
