/*
 * Picks a random head idle id from 1 to 6, sends it to the Animator's "next_head_idle" integer and
 * exposes the last id through state.
 */
using UnityEngine;

public class RagdollHead : MonoBehaviour
{
    private Animator m_anim;
    private int m_animState = 1;
    
    // Use this for initialization
	void Start ()
    {
        m_anim = GetComponent<Animator>();
	}

    public void SetNextIdleId()
    {
        m_animState = Random.Range(1, 7); // max value - 1
        m_anim.SetInteger("next_head_idle", m_animState);
    }

    public int state { get { return m_animState; } }
}
