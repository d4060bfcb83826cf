using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Damage-streak counter: every hit adds to the streak shown in the child "text", and the streak
/// ends, hiding the text, once no damage has come for m_streakTime seconds.
/// </summary>
public class Combo : MonoBehaviour
{
	public float m_streakTime = 1f;

	Text m_text;
	float m_streak;
	float m_lastDamageTime;

	void Start()
	{
		GetText().enabled = false;
	}

	void Update()
	{
		if (m_streak > 0f && Time.time - m_lastDamageTime > m_streakTime)
		{
			m_streak = 0f;
			GetText().enabled = false;
		}
	}

	public void UpdateDamage(float dmg)
	{
		m_streak += dmg;
		m_lastDamageTime = Time.time;
		GetText().text = string.Empty + (int)m_streak;
		GetText().enabled = true;
	}

	Text GetText()
	{
		if (m_text == null)
		{
			m_text = transform.Find("text").GetComponent<Text>();
		}
		return m_text;
	}
}
