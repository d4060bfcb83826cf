using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "New weapon" popup over the health bar: each opened weapon is shown in turn, its icon in the
/// child "icon" and its name in the child "name", at its x for m_showTime seconds; weapons opened
/// while one is showing wait in a queue.
/// </summary>
public class NewWeapons : MonoBehaviour
{
	public float m_showTime = 2.5f;

	struct NewWeapon
	{
		public string name;
		public Sprite icon;
		public float x;
	}

	Queue<NewWeapon> m_queue = new Queue<NewWeapon>();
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
				ShowNext();
			}
		}
	}

	/// <summary>
	/// The sprite is taken now, since the icon it comes from is switched off right after.
	/// </summary>
	public void AddWeapon(string name, Image icon, float x)
	{
		NewWeapon weapon = new NewWeapon();
		weapon.name = name;
		weapon.icon = icon.sprite;
		weapon.x = x;
		m_queue.Enqueue(weapon);

		if (m_timeLeft <= 0f)
		{
			ShowNext();
		}
	}

	void ShowNext()
	{
		if (m_queue.Count == 0)
		{
			ShowChildren(false);
			return;
		}

		NewWeapon weapon = m_queue.Dequeue();
		transform.localPosition = new Vector3(weapon.x, transform.localPosition.y, transform.localPosition.z);
		transform.Find("icon").GetComponent<Image>().sprite = weapon.icon;
		transform.Find("name").GetComponent<Text>().text = weapon.name;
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
