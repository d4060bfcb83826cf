using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// New-record marker on the health bar: placed at the record, it shows the money the record paid
/// in the child "money" and hides again, children and all, after m_showTime seconds.
/// </summary>
public class DamageRecord : MonoBehaviour
{
	public float m_showTime = 3f;

	float m_timeLeft;

	void Start()
	{
		if (m_timeLeft <= 0f)
		{
			ShowChildren(false);
		}
	}

	void Update()
	{
		if (m_timeLeft > 0f)
		{
			m_timeLeft -= Time.deltaTime;
			if (m_timeLeft <= 0f)
			{
				ShowChildren(false);
			}
		}
	}

	public void SetXPos(float x, int money)
	{
		transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
		transform.Find("money").GetComponent<Text>().text = "+$" + money;
		ShowChildren(true);
		m_timeLeft = m_showTime;
	}

	void ShowChildren(bool show)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(show);
		}
	}
}
