using UnityEngine;

/// <summary>
/// Only flags itself dead after m_lifeTime seconds. The owner, such as Shotgun, is responsible for
/// destroying it.
/// </summary>
public class Sleeve : MonoBehaviour {
	private bool m_dead;

    public float m_lifeTime = 0.5f;
    // Use this for initialization
    void Start () {        
	}
	
	// Update is called once per frame
	void Update () {
		if(m_dead){return;}
		m_lifeTime -= Time.deltaTime;
        if(m_lifeTime < 0)
        {
            // Clamped to zero and latched, so IsDead stays true from then on.
            m_lifeTime = 0.0f;
            m_dead = true;
        }
	}

	public bool IsDead(){return m_dead;}
}
