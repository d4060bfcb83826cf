using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Glow at the tip of the health bar (its Image): unlit at start, Blink lights it fully on damage,
/// and it fades out over m_fadeTime seconds.
/// </summary>
public class DamageGradient : MonoBehaviour
{
	public float m_fadeTime = 0.3f;

	Image m_image;
	float m_blink;

	void Start()
	{
		SetAlpha();
	}

	public void Blink()
	{
		m_blink = 1f;
		SetAlpha();
	}

	void Update()
	{
		if (m_blink > 0f)
		{
			m_blink = Mathf.Max(0f, m_blink - Time.deltaTime / m_fadeTime);
			SetAlpha();
		}
	}

	void SetAlpha()
	{
		if (m_image == null)
		{
			m_image = GetComponent<Image>();
		}
		Color c = m_image.color;
		c.a = m_blink;
		m_image.color = c;
	}
}
