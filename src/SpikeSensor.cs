/*
 * Relays trigger contacts: when a living RagdollPart tagged "Player" enters or leaves, it asks the
 * parent Spikes to pin or release that body.
 */
using UnityEngine;

public class SpikeSensor : MonoBehaviour {

	private Spikes m_spikes;

	// Use this for initialization
	void Start () {
		m_spikes = transform.parent.gameObject.GetComponent<Spikes> ();
	}

	private void OnTriggerEnter2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player") {
			if(!_collider.gameObject.GetComponent<RagdollPart>().isDead)
				m_spikes.StartAttack(_collider.gameObject);
		}
	}

	private void OnTriggerExit2D(Collider2D _collider)
	{
		if (_collider.gameObject.tag == "Player") {
			if(!_collider.gameObject.GetComponent<RagdollPart>().isDead)
				m_spikes.EndAttack(_collider.gameObject);
		}
	}
}
