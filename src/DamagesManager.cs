using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene object "DamagesManager": shows each batch of damage the ragdoll reports as a number at the
/// main body, which rises and disappears after LIFE_TIME seconds.
/// </summary>
public class DamagesManager : MonoBehaviour
{
	// Template with a TextMesh.
	public GameObject m_damagePrefab;

	private const float LIFE_TIME = 1.0f;
	private const float RISE_SPEED = 1.0f;

	private List<GameObject> m_numbers = new List<GameObject>();
	private List<float> m_lifeTimes = new List<float>();

	public void AddDamage(Vector3 pos, float amount)
	{
		GameObject number = Instantiate(m_damagePrefab, pos, Quaternion.identity);
		number.GetComponent<TextMesh>().text = string.Empty + (int)amount;
		m_numbers.Add(number);
		m_lifeTimes.Add(LIFE_TIME);
	}

	void Update()
	{
		for (int i = m_numbers.Count - 1; i >= 0; i--)
		{
			m_lifeTimes[i] -= Time.deltaTime;
			if (m_lifeTimes[i] <= 0f)
			{
				Destroy(m_numbers[i]);
				m_numbers.RemoveAt(i);
				m_lifeTimes.RemoveAt(i);
			}
			else
			{
				m_numbers[i].transform.position += Vector3.up * (RISE_SPEED * Time.deltaTime);
			}
		}
	}
}
