using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saw: a blade ("saw", tagged "saw": parts bump off it as off a wall) on the floor, a wall or the
/// ceiling that spins through the round and cuts the nearest part touching it every m_attackDelay.
/// A cut is a BUZZSAW hit (blade wounds) that sprays blood away from the blade and bloodies it
/// more with every hit. Spent, it stops and hides until building mode.
/// </summary>
public class Saw : BaseWeapon
{
	private Animator m_animator;
	private SpriteRenderer m_bloodSprite;
	private List<Sprite> m_bloodList;
	private float m_bloodProgress;
	private DecalManager m_decalManager;
	// Speed of the spinning animation; the faster blade of level 2 spins quicker.
	private float m_spinSpeed = 1f;

	protected override void Start()
	{
		base.Start();
		m_weaponObj = transform.Find("saw").gameObject;
		m_animator = m_weaponObj.GetComponent<Animator>();
		m_bloodSprite = m_weaponObj.transform.Find("blood").GetComponent<SpriteRenderer>();
		m_decalManager = Game.instance.decalManager;
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
		{
			case 1:
				m_spinSpeed = 1f;
				break;
			case 2:
				m_damage = m_baseDamage * 1.5f;
				m_spinSpeed = 1.5f;
				break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	protected override void Attack(RagdollPart _part, float distance)
	{
		Achievement27.Progress(Shot(_part, distance, true));
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.SAW_HIT, 1f, true);
		m_decalManager.SpawnAllBlood(_part.transform.position, _part.transform.position - m_weaponObj.transform.position, 1f, true, true);
		SetBlood();
	}

	protected override void HideWeapon()
	{
		base.HideWeapon();
		StopSpinning();
	}

	protected override void ResetForPlayMode()
	{
		m_animator.speed = m_spinSpeed;
		m_animator.SetBool("spin", true);
		SoundManager.SetIdleSound(_audioSource, WeaponSoundType.SAW_IDLE, 0.7f);
		m_bloodList = new List<Sprite>(SkinManager.instance.skin.GetSawSprites(Random.Range(0, 2)));
		m_bloodProgress = 0;
	}

	protected override void ResetForBuildingMode()
	{
		StopSpinning();
		m_bloodSprite.sprite = null;
	}

	private void StopSpinning()
	{
		m_animator.SetBool("spin", false);
		_audioSource.Stop();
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
