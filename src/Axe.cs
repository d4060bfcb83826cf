using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Axe: hangs from the ceiling and chops at the nearest part within its reach, swinging towards
/// the side the part is on. A chop is a REINDEER hit (blade wounds; a head it kills opens the Robot
/// skin), smears an axe stain along the swing and bloodies the blade more with every hit. The blade
/// ("axe_animation/blade", tagged "axe_blade": grenades bounce off it) breaks once the ammo is spent
/// and shows its four pieces ("axe_animation/broken_blade") until building mode.
/// </summary>
public class Axe : BaseWeapon
{
	private Animator m_animator;
	private GameObject m_blade;
	private GameObject m_brokenBlade;
	private SpriteRenderer m_bloodSprite;
	private List<Sprite> m_bloodList;
	private float m_bloodProgress;
	private DecalManager m_decalManager;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("axe_animation").gameObject;
		m_animator = m_weaponObj.GetComponent<Animator>();
		m_blade = m_weaponObj.transform.Find("blade").gameObject;
		m_brokenBlade = m_weaponObj.transform.Find("broken_blade").gameObject;
		m_bloodSprite = m_blade.transform.Find("blood").GetComponent<SpriteRenderer>();
		m_brokenBlade.SetActive(false);
		m_decalManager = Game.instance.decalManager;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
		{
			case 1:
				break;
			// A sharper, then a heavier blade.
			case 2:
				m_damage = m_baseDamage * 1.5f;
				break;
			case 3:
				m_damage = m_baseDamage * 2f;
				break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		// The axe hangs along its x axis and swings clockwise when the part is clockwise of it; the
		// stain runs along the swing where it meets the part.
		Vector3 hang = transform.TransformVector(new Vector3(1, 0, 0));
		Vector3 arm = _part.transform.position - transform.position;
		bool clockwise = hang.x * arm.y - hang.y * arm.x < 0f;
		Vector3 swing = clockwise ? new Vector3(arm.y, -arm.x, 0f) : new Vector3(-arm.y, arm.x, 0f);

		m_animator.SetBool("clockwise", clockwise);
		m_animator.SetTrigger("attack");
		Achievement21.Progress();
		Achievement23.Progress(Shot(_part, distance, true));

		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.AXE_HIT, 1f, true);
		m_decalManager.SpawnAxeBlood(_part.transform.position, swing, clockwise);
		SetBlood();
	}

	/// <summary>
	/// Spent, the blade breaks instead of the axe going away.
	/// </summary>
	protected override void HideWeapon()
	{
		m_blade.SetActive(false);
		m_brokenBlade.SetActive(true);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.AXE_BROKE);
	}

	protected override void ResetForPlayMode()
	{
		m_bloodList = new List<Sprite>(SkinManager.instance.skin.GetAxeSprites(Random.Range(0, 3)));
		m_bloodProgress = 0;
	}

	protected override void ResetForBuildingMode()
	{
		m_blade.SetActive(true);
		m_brokenBlade.SetActive(false);
		m_bloodSprite.sprite = null;
	}

	/// <summary>
	/// The blade's blood goes through the skin's sprites as the ammo is spent, as on the stake.
	/// </summary>
	private void SetBlood()
	{
		m_bloodProgress += (float)m_bloodList.Count / m_maxAmmo;
		int index = Mathf.Clamp(Mathf.CeilToInt(m_bloodProgress) - 1, 0, m_bloodList.Count - 1);
		m_bloodSprite.sprite = m_bloodList[index];
	}
}
