using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable copies of one prefab. GetObject hands out an inactive copy switched on, or a new one
/// when none is free; ReturnObject switches a copy off for the next GetObject.
/// </summary>
[System.Serializable]
public class Pool
{
	public GameObject m_prefab;

	private List<GameObject> m_free = new List<GameObject>();
	private List<GameObject> m_used = new List<GameObject>();

	public GameObject GetObject()
	{
		GameObject obj;
		if (m_free.Count > 0)
		{
			obj = m_free[m_free.Count - 1];
			m_free.RemoveAt(m_free.Count - 1);
			obj.SetActive(true);
		}
		else
		{
			obj = Object.Instantiate(m_prefab);
		}
		m_used.Add(obj);
		return obj;
	}

	/// <summary>
	/// An object that is not handed out (returned already) is left as it is, so returning twice
	/// does no harm.
	/// </summary>
	public void ReturnObject(GameObject obj)
	{
		if (m_used.Remove(obj))
		{
			obj.SetActive(false);
			m_free.Add(obj);
		}
	}

	/// <summary>
	/// Takes every handed-out copy back.
	/// </summary>
	public void ResetAllPool()
	{
		while (m_used.Count > 0)
		{
			ReturnObject(m_used[0]);
		}
	}
}
