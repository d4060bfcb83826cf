using UnityEngine;

/// <summary>
/// Dresses one part of the ragdoll, or of the figure in the door, in a skin: the part's sprite for
/// its damage stage and, on a ragdoll part, its bullet, blade and burn overlays for theirs.
/// </summary>
public class SkinSwitcher : MonoBehaviour
{
	/// <summary>
	/// Which part this is in the skin's lists; the door figure's parts have no RagdollPart to ask.
	/// </summary>
	public PartTypeEnum m_partType;

	private Skin m_skin;
	private RagdollPart m_part;
	private Animator m_animator;
	private SpriteRenderer m_sprite;
	private SpriteRenderer m_bullets;
	private SpriteRenderer m_blades;
	private SpriteRenderer m_fire;

	/// <summary>
	/// A null skin (a type SkinManager has no Skin for) leaves the sprites as they are.
	/// </summary>
	public void SetSkin(Skin _skin)
	{
		m_skin = _skin;
		m_sprite = GetComponent<SpriteRenderer>();
		m_part = GetComponent<RagdollPart>();
		if (m_part != null)
		{
			m_animator = GetComponent<Animator>();
			m_bullets = transform.Find("bullets").GetComponent<SpriteRenderer>();
			m_blades = transform.Find("blades").GetComponent<SpriteRenderer>();
			m_fire = transform.Find("fire_img").GetComponent<SpriteRenderer>();
		}
		Dress();
	}

	/// <summary>
	/// A ragdoll part's Animator steps its damage stages; the skin's sprites for them go on after,
	/// as long as it runs (Poisonality stops it to show its own sprites).
	/// </summary>
	void LateUpdate()
	{
		if (m_part != null && m_animator.enabled)
		{
			Dress();
		}
	}

	private void Dress()
	{
		if (m_skin == null)
		{
			return;
		}

		int type = (int)m_partType;
		if (m_part == null)
		{
			m_sprite.sprite = m_skin.GetSprite(type, 0);
			return;
		}

		m_sprite.sprite = m_skin.GetSprite(type, m_part.damageLvl);
		m_bullets.sprite = m_skin.GetBulletSprite(type, m_part.bulletDamageLvl);
		m_blades.sprite = m_skin.GetBladeSprite(type, m_part.bladeDamageLvl);
		m_fire.sprite = m_skin.GetFireSprite(type, m_part.damageLvl);
	}
}
