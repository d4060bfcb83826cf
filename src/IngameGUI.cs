/*
 * Wraps the animator on child b_StopGame. Init caches it, and the other methods set its "blink"
 * and "shown" bools, so Init must run first.
 */
using UnityEngine;

public class IngameGUI : MonoBehaviour
{
    Animator m_stopButtonAnim;

	public void Init()
	{
		m_stopButtonAnim = base.transform.Find("b_StopGame").GetComponent<Animator>();
	}
    
	public void StartButtonBlink()
	{
        m_stopButtonAnim.SetBool("blink", true);
    }

	public void StopButtonBlink()
	{
        m_stopButtonAnim.SetBool("blink", false);
    }

    public void ShowStopButton()
    {
        m_stopButtonAnim.SetBool("shown", true);
    }
}
