using UnityEngine;

/// <summary>
/// Destroys its object after m_lifeTime seconds. m_dead is never set here, so IsDead stays false.
/// </summary>
public class SleevSelfdestroy : MonoBehaviour {
	private bool m_dead;

	public float m_lifeTime = 0.5f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (m_dead) {
			return;
		}
		m_lifeTime -= Time.deltaTime;
		if (m_lifeTime < 0) {
			Destroy (gameObject);
		}
	}

	public bool IsDead(){return m_dead;}
}
