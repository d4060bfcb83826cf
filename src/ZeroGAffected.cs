using UnityEngine;

/// <summary>
/// A loose body (with a Rigidbody2D) that floats in zero gravity as the ragdoll does. It registers
/// with ZeroGEffect, which calls ZeroG on every start of the effect (also while it runs) and
/// ReduceZeroG once when it ends.
/// </summary>
public class ZeroGAffected : MonoBehaviour
{
	private Rigidbody2D m_body;
	private float m_gravityScale = 1f;
	private bool m_inZeroG;
	private ZeroGEffect m_effect;

	private void Start()
	{
		m_body = GetComponent<Rigidbody2D>();
		m_effect = ZeroGEffect.instance;
		if (m_effect == null)
		{
			m_effect = GameObject.Find("ZeroGEffect").GetComponent<ZeroGEffect>();
		}
		m_effect.AddZeroGObj(gameObject);
	}

	private void OnDestroy()
	{
		if (m_effect != null)
		{
			m_effect.RemoveZeroGObj(gameObject);
		}
	}

	/// <summary>
	/// Only the first call of a run saves the gravity to give back.
	/// </summary>
	public void ZeroG()
	{
		if (m_inZeroG || m_body == null)
		{
			return;
		}
		m_inZeroG = true;
		m_gravityScale = m_body.gravityScale;
		m_body.gravityScale = 0f;
	}

	public void ReduceZeroG()
	{
		if (!m_inZeroG)
		{
			return;
		}
		m_inZeroG = false;
		m_body.gravityScale = m_gravityScale;
	}
}
