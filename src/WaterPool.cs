using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of water with piranhas (the Fish children). Its trigger collider keeps count of the living
/// parts in the water: they are slowed by the water's drag and buoyed (m_waterGravity), and the
/// fish hunt among them. A fish clinging to a part bites it every fishAttackDelay seconds
/// (AttackRagdoll). The pool's ammo is the fishes' bites left.
/// </summary>
public class WaterPool : BaseWeapon
{
	public float fishAttackDelay = 0.5f;
	public float m_waterDrag = 5f;
	public float m_waterGravity = 0.3f;

	public List<GameObject> arrRogdollPartOnWater = new List<GameObject>();
	/// <summary>
	/// Parts with a fish on them, once per fish; Fish reads it to put at most two fish on a part.
	/// </summary>
	public List<GameObject> blackList = new List<GameObject>();
	public int fishOnRagdoll;

	private List<Fish> m_fish = new List<Fish>();

	protected override void Start()
	{
		base.Start();
		m_needFollowRagdollParts = false;
		m_weaponObj = gameObject;
		m_fish.AddRange(GetComponentsInChildren<Fish>());
		for (int i = 0; i < m_fish.Count; i++)
		{
			// Each fish draws one step above the one before it and records its orders for Reset.
			m_fish[i].index = i + 1;
			m_fish[i].SetRenderOffset("", 0, true);
		}
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		if (m_lvl == 2)
		{
			m_damage = m_baseDamage * 1.5f;
		}
		m_grid.SetZonesVisible(true);
	}

	public override void PlayMode()
	{
		base.PlayMode();
		// The root collider is the water.
		m_collider.enabled = true;
		m_collider.isTrigger = true;
		for (int i = 0; i < m_fish.Count; i++)
		{
			if (m_fish[i] != null)
			{
				m_fish[i].PlayMode();
			}
		}
	}

	/// <summary>
	/// Every fish back in the pool and the water emptied.
	/// </summary>
	public override void BuildingMode()
	{
		base.BuildingMode();
		for (int i = 0; i < m_fish.Count; i++)
		{
			// A fish that went down with a removed ragdoll is gone.
			if (m_fish[i] != null && m_fish[i].transform.parent != transform)
			{
				m_fish[i].Reset();
				m_fish[i].StopAttack();
			}
		}
		blackList.Clear();
		fishOnRagdoll = 0;
		for (int i = 0; i < arrRogdollPartOnWater.Count; i++)
		{
			RagdollPart part = arrRogdollPartOnWater[i] != null ? arrRogdollPartOnWater[i].GetComponent<RagdollPart>() : null;
			if (part != null)
			{
				ExitWater(part);
			}
		}
		arrRogdollPartOnWater.Clear();
	}

	protected override void Update()
	{
		base.Update();

		int ammo = 0;
		int maxAmmo = 0;
		for (int i = 0; i < m_fish.Count; i++)
		{
			if (m_fish[i] != null)
			{
				ammo += m_fish[i].ammo;
				maxAmmo += m_fish[i].GetMaxAmmo();
			}
		}
		m_ammo = ammo;
		m_maxAmmo = maxAmmo;

		// Dead parts are no prey and no longer count as in the water.
		for (int i = arrRogdollPartOnWater.Count - 1; i >= 0; i--)
		{
			RagdollPart part = arrRogdollPartOnWater[i] != null ? arrRogdollPartOnWater[i].GetComponent<RagdollPart>() : null;
			if (part == null || part.isDead)
			{
				arrRogdollPartOnWater.RemoveAt(i);
				if (part != null)
				{
					ExitWater(part);
				}
			}
			// A part burning or frozen in this water.
			else if (part.IsInBurn())
			{
				Achievement70.TrigerFire(gameObject);
			}
			else if (part.IsFrozen())
			{
				Achievement70.TrigerCold(gameObject);
			}
		}
	}

	/// <summary>
	/// One bite of a fish into the part, dragging it down by _pull.
	/// </summary>
	public void AttackRagdoll(RagdollPart _part, int _pull)
	{
		if (_part.isDead)
		{
			return;
		}
		m_ragdoll.DealDamage(_part.GetPartType(), m_damage, m_gridElement.GetWeaponType(), Ragdoll.UP_DAMAGE_AIM, false, gameObject);
		// The share of this pool's fish on the ragdoll.
		Achievement69.Progress((float)fishOnRagdoll / m_fish.Count);
		if (_pull > 0)
		{
			_part.SetImpuls(Vector2.down * _pull);
		}
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.PIRANHA_ATTACK, 1f, true);
	}

	protected override void OnTriggerEnter2D(Collider2D _collider)
	{
		base.OnTriggerEnter2D(_collider);
		if (_collider.gameObject.tag != Const.PLAYER_TAG || arrRogdollPartOnWater.Contains(_collider.gameObject))
		{
			return;
		}
		RagdollPart part = _collider.gameObject.GetComponent<RagdollPart>();
		if (part.isDead)
		{
			return;
		}
		arrRogdollPartOnWater.Add(_collider.gameObject);
		part.EnterWater();
		part.SetDrag(m_waterDrag);
		part.SetGravityScale(m_waterGravity);
		if (part.GetPartType() == RagdollPart.T_HEAD)
		{
			SoundManager.UnderwaterEffect(true);
		}
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.WATER_SPLASH, 1f, true);
	}

	private void OnTriggerExit2D(Collider2D _collider)
	{
		RagdollPart part = _collider.gameObject.GetComponent<RagdollPart>();
		if (arrRogdollPartOnWater.Remove(_collider.gameObject) && part != null)
		{
			ExitWater(part);
		}
	}

	/// <summary>
	/// Out of the water the part falls and moves freely again, unless zero gravity or a gravity
	/// gun holds the ragdoll.
	/// </summary>
	private void ExitWater(RagdollPart _part)
	{
		_part.ExitWater();
		_part.SetDrag(0f);
		Ragdoll ragdoll = _part.GetRagdoll();
		_part.SetGravityScale(ragdoll.GetInZeroG() || ragdoll.GetInGravityGun() ? 0f : 1f);
		if (_part.GetPartType() == RagdollPart.T_HEAD)
		{
			SoundManager.UnderwaterEffect(false);
		}
	}
}
