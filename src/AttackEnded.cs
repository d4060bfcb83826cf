using UnityEngine;

/// <summary>
/// On the animated child of a weapon: the attack clip's last frame calls AttackEnd (an animation
/// event), and the weapon reads the flag and clears it with Reset.
/// </summary>
public class AttackEnded : MonoBehaviour
{
	private bool m_ended;

	public bool IsEnded()
	{
		return m_ended;
	}

	public void Reset()
	{
		m_ended = false;
	}

	/// <summary>
	/// Animation event at the end of the attack clip.
	/// </summary>
	public void AttackEnd()
	{
		m_ended = true;
	}
}
