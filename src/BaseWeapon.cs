using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Life cycle of every weapon the player places. Start finds the weapon's parts and applies its
/// upgrade level. In building mode it waits; in play mode it finds the nearest living ragdoll part
/// within its attack radius and, if it follows parts, aims at it, charges for m_attackDelay and
/// attacks; the base attack is a shot that deals m_damage through the ragdoll and spends one ammo.
/// Out of ammo it hides until building mode fills it up again. Fatality-wait mode stops it.
/// The root needs a GridElement, a BoxCollider2D (selection; off in play mode) and a child
/// "radius_renderer" [RadiusRenderer] whose position is the centre of the attack radius.
/// </summary>
public class BaseWeapon : CachedTransform
{
	// Template values; upgrades derive the current ones from them in InitLevel.
	public float m_baseDamage = 10f;
	public float m_baseAttackRadius = 3f;
	public int m_baseAmmo = 10;
	// Seconds of charge between two attacks.
	public float m_attackDelay = 1f;

	protected int m_lvl = 1;
	protected int m_state = State.IDLE;
	protected int m_ammo;
	protected int m_maxAmmo;
	protected float m_maxAmmoMultipler = 1f;
	protected float m_damage;
	protected float m_attackRadius;

	// Part type to follow (RagdollPart.T_*), or -1 for the nearest part.
	protected int m_targetId = -1;
	// False for weapons that attack through their own sensors instead of following parts.
	protected bool m_needFollowRagdollParts = true;
	protected bool m_isInFollowRadius;
	protected bool m_isInMouse;
	// From the weapon to the part it aimed at last.
	protected Vector3 m_lastAim;

	protected GameObject m_weaponObj;
	protected AttackEnded m_attackEnded;
	protected GridElement m_gridElement;
	protected PlacementGrid m_grid;
	protected Ragdoll m_ragdoll;
	protected List<RagdollPart> m_ragdollParts = new List<RagdollPart>();
	protected AudioSource _audioSource;
	protected BoxCollider2D m_collider;
	protected RadiusRenderer m_radiusRenderer;

	private float m_currAttackTime;
	private RagdollPart m_target;
	private bool m_attacking;

	protected virtual void Start()
	{
		m_gridElement = GetComponent<GridElement>();
		m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
		m_ragdoll = FindRagdoll();
		_audioSource = GetComponent<AudioSource>();
		m_collider = GetComponent<BoxCollider2D>();
		m_radiusRenderer = transform.Find("radius_renderer").GetComponent<RadiusRenderer>();

		ApplyLevel(m_grid.GetWeaponLevel(m_gridElement.GetWeaponType()));
	}

	/// <summary>
	/// Derives damage, radius, ammo and placement mode from the template values and the 1-based
	/// upgrade level. Before Start the weapon has nothing to update: Start reads the level itself.
	/// </summary>
	public void ApplyLevel(int lvl)
	{
		if (m_gridElement == null)
		{
			return;
		}

		m_damage = m_baseDamage;
		m_attackRadius = m_baseAttackRadius;
		m_maxAmmoMultipler = 1f;
		m_gridElement.SetMyPlacementMode(m_gridElement.m_placementMode);
		m_radiusRenderer.m_radius1 = m_attackRadius;

		InitLevel(lvl);

		m_maxAmmo = (int)(m_baseAmmo * m_maxAmmoMultipler + 0.5f);
		m_ammo = m_maxAmmo;
	}

	/// <summary>
	/// True once Start has run, so the weapon can be put down.
	/// </summary>
	public bool IsReady()
	{
		return m_gridElement != null;
	}

	public virtual void InitLevel(int lvl)
	{
		m_lvl = lvl;
	}

	/// <summary>
	/// Finds the target in the physics step, where the parts move.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		if (m_state == State.IDLE)
		{
			return;
		}

		m_target = null;
		float best = m_attackRadius;
		Vector3 centre = m_radiusRenderer.transform.position;
		for (int i = 0; i < m_ragdollParts.Count; i++)
		{
			RagdollPart part = m_ragdollParts[i];
			if (part.isDead || (m_targetId >= 0 && part.GetPartType() != m_targetId))
			{
				continue;
			}
			float distance = Vector2.Distance(centre, part.transform.position);
			if (distance <= best)
			{
				best = distance;
				m_target = part;
			}
		}
		m_isInFollowRadius = m_target != null;
	}

	protected virtual void Update()
	{
		if (m_state == State.IDLE || !m_needFollowRagdollParts)
		{
			return;
		}

		m_currAttackTime = Mathf.Min(m_currAttackTime + Time.deltaTime, m_attackDelay);
		if (m_state == State.SHOT)
		{
			UpdateShotAnim();
		}
		if (m_state != State.ATTACK)
		{
			return;
		}

		if (m_ammo <= 0)
		{
			if (m_attacking)
			{
				StopAttaking();
			}
			ChangeState(State.END);
			HideWeapon();
			return;
		}

		if (m_target == null || m_target.isDead)
		{
			if (m_attacking)
			{
				StopAttaking();
			}
			return;
		}

		float distance = Follow(m_target);
		if (m_currAttackTime >= m_attackDelay)
		{
			m_currAttackTime = 0f;
			m_attacking = true;
			Attack(m_target, distance);
		}
	}

	/// <summary>
	/// Called every frame while a shot is running. A weapon with an AttackEnded waits for its clip
	/// and goes back itself; any other is ready again once charged.
	/// </summary>
	protected virtual void UpdateShotAnim()
	{
		if (m_attackEnded == null && m_currAttackTime >= m_attackDelay)
		{
			ChangeState(State.ATTACK);
		}
	}

	/// <summary>
	/// Measures the way to the part without turning; returns the distance.
	/// </summary>
	protected virtual float Follow(RagdollPart _part)
	{
		m_lastAim = _part.transform.position - transform.position;
		return m_lastAim.magnitude;
	}

	/// <summary>
	/// Turns m_weaponObj so that its local x axis points at the part (also under a mirrored or
	/// turned parent); returns the distance from it to the part.
	/// </summary>
	protected float FollowAsFireWeapon(RagdollPart _part)
	{
		Transform weapon = m_weaponObj.transform;
		Vector3 target = _part.transform.position;
		Vector3 local = weapon.parent.InverseTransformPoint(target) - weapon.localPosition;
		weapon.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(local.y, local.x) * Mathf.Rad2Deg);

		m_lastAim = target - weapon.position;
		return m_lastAim.magnitude;
	}

	/// <summary>
	/// 0 right after an attack, 1 when the next one may come.
	/// </summary>
	protected float GetChardgePrc()
	{
		return m_attackDelay > 0f ? m_currAttackTime / m_attackDelay : 1f;
	}

	protected virtual void Attack(RagdollPart _part, float distance)
	{
		Shot(_part, distance, true);
	}

	/// <summary>
	/// A part entered the weapon's own sensor (TeslaRay, MinilaserRay), which keeps the timing.
	/// </summary>
	public void AttackFromSensor(RagdollPart _part, float distance)
	{
		m_attacking = true;
		Attack(_part, distance);
	}

	/// <summary>
	/// Deals m_damage to the part through the ragdoll (pushed away from the weapon when
	/// _withImpulse), spends one ammo and goes to the shot state before OnShot; returns the damage
	/// the ragdoll took.
	/// </summary>
	protected float Shot(RagdollPart _part, float distance, bool _withImpulse)
	{
		Vector2 impulse = Vector2.zero;
		if (_withImpulse)
		{
			impulse = _part.transform.position - transform.position;
			impulse.Normalize();
		}

		float dealt = m_ragdoll.DealDamage(_part.GetPartType(), m_damage, m_gridElement.GetWeaponType(), impulse, false, gameObject);
		m_ammo--;
		ChangeState(State.SHOT);
		OnShot(_part, distance);
		return dealt;
	}

	/// <summary>
	/// What a weapon shows or plays for a shot.
	/// </summary>
	protected virtual void OnShot(RagdollPart _part, float distance)
	{
	}

	/// <summary>
	/// The target was lost, the ammo ran out or the round ended.
	/// </summary>
	protected virtual void StopAttaking()
	{
		m_attacking = false;
	}

	public bool IsAttacking()
	{
		return m_attacking;
	}

	protected virtual void HideWeapon()
	{
		if (m_weaponObj != null)
		{
			m_weaponObj.SetActive(false);
		}
	}

	/// <summary>
	/// Takes the aim back to rest.
	/// </summary>
	protected virtual void GoToIdle()
	{
		if (m_weaponObj != null && m_weaponObj != gameObject)
		{
			m_weaponObj.transform.localEulerAngles = Vector3.zero;
		}
	}

	protected void ChangeState(int _state)
	{
		m_state = _state;
	}

	public virtual void BuildingMode()
	{
		if (m_attacking)
		{
			StopAttaking();
		}

		ChangeState(State.IDLE);
		m_ammo = m_maxAmmo;
		m_currAttackTime = 0f;
		m_target = null;
		m_isInFollowRadius = false;

		if (m_weaponObj != null)
		{
			m_weaponObj.SetActive(true);
		}
		m_collider.enabled = true;
		m_radiusRenderer.gameObject.SetActive(true);

		GoToIdle();
		ResetForBuildingMode();
	}

	public virtual void PlayMode()
	{
		// A new ragdoll hangs in place for every round.
		m_ragdoll = FindRagdoll();
		m_ragdollParts = m_ragdoll.GetPartsOfRagdoll();

		ChangeState(State.ATTACK);
		m_ammo = m_maxAmmo;
		m_currAttackTime = 0f;

		m_collider.enabled = false;
		m_radiusRenderer.gameObject.SetActive(false);

		ResetForPlayMode();
	}

	/// <summary>
	/// A fatality is playing: no more attacks until building mode.
	/// </summary>
	public virtual void FatalityWaitMode()
	{
		if (m_attacking)
		{
			StopAttaking();
		}
		ChangeState(State.IDLE);
	}

	protected virtual void ResetForBuildingMode()
	{
	}

	protected virtual void ResetForPlayMode()
	{
	}

	/// <summary>
	/// Called by the grid after the weapon was put on a cell.
	/// </summary>
	public virtual void Place()
	{
	}

	/// <summary>
	/// While the player holds the weapon its progressor is drawn on the given layer.
	/// </summary>
	public virtual void SetProgressorLayer(string _layerName)
	{
	}

	/// <summary>
	/// Back to the weapon's own progressor layer.
	/// </summary>
	public virtual void ResetProgressorLayer()
	{
	}

	public virtual void SetProgressorColorMoreAmmo()
	{
	}

	public virtual void SetProgressorColorGreen()
	{
	}

	public void SetInMouse(bool _inMouse)
	{
		m_isInMouse = _inMouse;
	}

	/// <summary>
	/// The weapon's root collider; weapons that react to contacts override it.
	/// </summary>
	protected virtual void OnTriggerEnter2D(Collider2D _collider)
	{
	}

	public int GetLevel()
	{
		return m_lvl;
	}

	public bool HaveAmmo()
	{
		return m_ammo > 0;
	}

	public void DecAmmo()
	{
		m_ammo--;
	}

	public void SetCurrAmmo(int _ammo)
	{
		m_ammo = _ammo;
	}

	/// <summary>
	/// Puts obj and all its descendants on the named physics layer.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, string layerName)
	{
		Functions.ChangeLayer(obj, layerName);
	}

	private static Ragdoll FindRagdoll()
	{
		GameObject ragdoll = GameObject.Find("ragdoll");
		return ragdoll != null ? ragdoll.GetComponent<Ragdoll>() : null;
	}
}
