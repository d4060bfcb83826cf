/*
 * A pooled sprite decal that stays still until BeginFade is called. It then fades its alpha and
 * returns itself to the pool that matches its DecalType.
 */
using UnityEngine;

public class BloodDecal : MonoBehaviour 
{
	public bool m_needFade = false;
	
	private float m_life = 1.0f;
	
	private SpriteRenderer m_sprite;
	
	private bool m_doUpdate = false;
	
	public enum DecalType
	{
		NORMAL,
		AXE,
		EXPLOTION
	}
	
	public DecalType m_type = DecalType.NORMAL;
	
	// Use this for initialization
	void Start () 
	{
		m_sprite = transform.Find("sprite").GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_doUpdate)
			return;

		if (m_needFade)
		{
			// Loses 2 alpha per second, so a fully opaque decal (alpha 1) is gone in 0.5 s.
			m_life -= Time.deltaTime * 2.0f;
			if (m_life < 0)
			{
				m_doUpdate = false;
				m_needFade = false;
				ReturnToPoolNow();
			}
			else
			{
				Color col = m_sprite.color;
				col.a = m_life;
				m_sprite.color = col;
			}
		}
	}
	
	public void ReturnToPoolNow()
	{
		switch(m_type)
		{
		case DecalType.NORMAL:
			PoolManager.instance.ReturnToPool(PoolManager.instance.bloodDecalPool, gameObject,0);
			break;
		case DecalType.AXE:
			PoolManager.instance.ReturnToPool(PoolManager.instance.axeBloodDecalPool, gameObject,0);
			break;
		case DecalType.EXPLOTION:
			PoolManager.instance.ReturnToPool(PoolManager.instance.explosionDecalPool, gameObject,0);
			break;
		}
	}
	
	public void BeginFade()
	{
		// Starts from the sprite's current alpha, so a decal at alpha 0.5 finishes in 0.25 s.
		// Start must already have found the sprite.
		m_life = m_sprite.color.a;
		m_needFade = true;
		m_doUpdate = true;
	}

	void OnDisable()
	{
		m_doUpdate = false;
		m_needFade = false;
	}

	void OnEnable()
	{
		// Resetting here keeps a decal taken back from the pool static until BeginFade.
		m_doUpdate = false;
		m_needFade = false;
	}
}
