using UnityEngine;

/// <summary>
/// Base of scripts that use their Transform often. The getter fills the cache on first use,
/// because the subclasses declare their own Awake and Start, which would hide a base one.
/// </summary>
public class CachedTransform : MonoBehaviour
{
	private Transform m_cachedTransform;

	public Transform cachedTransform
	{
		get
		{
			if (m_cachedTransform == null)
			{
				m_cachedTransform = transform;
			}
			return m_cachedTransform;
		}
	}
}
