/*
 * Runs a stake trap in two stages, driven by child sensors. Pierce, called by a StakeSensor, snaps
 * the ragdoll's main body onto the stake's axis, stops its parts and starts the attack animation.
 * While the stake is moving, Fixing, called by StakeFixSensor, spends ammo, pins the body with a
 * FixedJoint2D after a short delay and paints blood. From half a second later, the
 * sensorDeleteJoints sensor can call DeleteJoints to release the body and toss it up. That release
 * starts the m_attackDelay cooldown. m_isStakeMoving and m_isStakeHiden follow the AttackEnded
 * component, so a new pierce waits until the stake has retracted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stake : BaseWeapon
{
	private int m_speed = 80;
	private RaycastHit2D[] m_arrRaycast;
	private GameObject m_idle;
	private bool m_isIdle = true;
	private GameObject m_attack;
	private Rigidbody2D m_attackRigidbody;

	private bool m_isGoBack;
	private bool m_onTop;
	private float m_currTimeOnTop;
	private float m_timeOnTop = 2.0f;

	private bool m_onStake;
	private bool m_isStakeMoving;
	private bool m_isStakeHiden = true;

	private bool m_isPierce;
	private float m_currentPierceTime;
	private float m_pierceDelay = 0.02f;
	private GameObject m_bodyToConnect;

	private CircleProgressor m_progressor;

	private GameObject m_stakeImg;
	private Animator m_animator;
	private Animator m_bloodAnimator;
	private FixedJoint2D m_joint;
	private float m_curreTimeAttackDelay;
	
	private DecalManager m_decalManager;
	
	private bool m_needUpdateAttackDelay;
	/// <summary>
	/// Stays false for 0.5 s after each fix, so the release sensor cannot free a body the moment it
	/// is pinned.
	/// </summary>
	private bool m_jointCanBeDestroy;

	private bool m_canAttack = true;

	private List<Sprite> m_bloodList;
	private SpriteRenderer m_bloodSprite;
	private float m_bloodProgress;

	private string m_progressorLayer = "Weapons1Front";
	private int m_progressorOrderInLayer = 171;

	//--------------------------------------
	protected override void Start()
	{
		base.Start();
		m_needFollowRagdollParts = false;
		// A counter shared through MaskManager; OnDestroy undoes this increment.
		MaskManager.needMask++;

		Transform animation = transform.Find("stake 1").Find("animation");
		m_animator 		= animation.gameObject.GetComponent<Animator>();
		m_stakeImg		= animation.Find("stake").gameObject;
		m_joint 		= animation.Find("stake").gameObject.GetComponent<FixedJoint2D>();
		// m_attackEnded is an inherited field; UpdateStakeMoving polls it for the end of the
		// attack animation.
		m_attackEnded	= animation.gameObject.GetComponent<AttackEnded>();
		m_bloodAnimator = animation.Find("stake").Find("stake_blood").gameObject.GetComponent<Animator>();



		m_progressor = transform.Find("circle_progressor").gameObject.GetComponent<CircleProgressor>();
		ResetProgressorLayer();




		// Falls back to a name lookup when Game has no decal manager.
		m_decalManager = Game.instance.decalManager;
		if (m_decalManager == null)
		{
			m_decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
		}
		
		m_bloodSprite = animation.Find("stake").Find("stake_blood").GetComponent<SpriteRenderer>();
		m_stakeImg.SetActive(false);
	}

	//--------------------------------------
	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch(m_lvl)
		{
			case 1: break;
			// Level 2 multiplies max ammo by 1.5 and passes 4 + 8 + 1 as the placement mode.
			case 2: m_maxAmmoMultipler = 1.5f; m_gridElement.SetMyPlacementMode(4 + 8 + 1); break;
		}
		m_grid.SetZonesVisible(true, false);
	}
	//---------------------------------------
	override protected void Update()
	{
		base.Update();
		UpdateStakeMoving();
		UpdateAttackDelay();
	}
	//---------------------------------------
	IEnumerator Fix(float _time)
	{
		yield return new WaitForSeconds(_time);
		// Floor and ceiling stakes align the body in x, and wall stakes align it in y, the same as
		// Pierce.
		if (m_gridElement.GetMyPlacement() == GridElement.FLOOR || m_gridElement.GetMyPlacement() == GridElement.CEILING)
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_stakeImg.transform.position.x, m_ragdoll.mainBody.rigidbody.position.y);
		}
		else
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_ragdoll.mainBody.rigidbody.position.x, m_stakeImg.transform.position.y);
		}

		// The anchor is the body's current position in the stake's local space, so the joint holds
		// the body where it sits now.
		m_joint.anchor = 		m_joint.transform.InverseTransformPoint(m_ragdoll.mainBody.rigidbody.position);
		m_joint.connectedBody = m_ragdoll.mainBody.rigidbody;
		m_joint.enabled = true;

		// m_onStake becomes true only after the delay. During the wait, the ragdoll's isOnStake
		// flag already blocks repeat calls.
		m_onStake = true;
	}

	//---------------------------------------
	public void Fixing(GameObject _body)
	{
		// Rejects a ragdoll that is already held or riding a rocket, an empty stake, the cooldown,
		// and any call outside the moving phase or after the body is pinned.
		if (m_ragdoll.isOnStake || m_ragdoll.isOnHook)
		{
			return;
		}
		if (m_ragdoll.isOnRocket)
		{
			return;
		}
		if (m_ammo <= 0)
		{
			return;
		}
		if (m_canAttack == false)
		{
			return;
		}
		if (m_isStakeMoving == false || m_onStake == true)
		{
			return;
		}
		if (m_ragdoll.IsInWater())
		{
			Achievement71.Progress();
		}
		if (m_ragdoll.isOnHook)
		{
			Achievement89.Progress();
		}
		Attack(_body.GetComponent<RagdollPart>(), 0);

		// Pins sooner when the body is within 2 units of the weapon: 0.005 s instead of 0.02 s.
		float time = 0.02f;
		if (Vector2.Distance(transform.position, m_ragdoll.mainBody.GetPosition()) < 2.0f)
		{
			time = 0.005f;
		}
		StartCoroutine(Fix(time));
		SetBlood();
		Vector3 axis = new Vector3(1, 0, 0);
		axis = transform.TransformVector(axis);
		m_decalManager.SpawnAllBlood(_body.transform.position, axis, 1.6f, true, true);

		// Set at once, so further trigger hits during the Fix delay return at the first check.
		m_ragdoll.isOnStake = true;

		m_jointCanBeDestroy = false;
		StartCoroutine(JoinCanBeDestroy());
		
	}

	//--------------------------------------
	IEnumerator JoinCanBeDestroy()
	{
		yield return new WaitForSeconds(0.5f);
		m_jointCanBeDestroy = true;
	}
	//---------------------------------------
	public void Pierce(GameObject _body)
	{
		if (!m_ragdoll)
		{
			return;
		}
		if (m_ragdoll.isOnStake)
		{
			return;
		}
		if (m_ammo <= 0)
		{
			return;
		}
		if (m_canAttack == false)
		{
			return;
		}
		// Needs a retracted, idle stake and the ragdoll's main body; other parts entering the
		// sensor are ignored.
		if (m_isStakeMoving == true || m_onStake == true || m_isStakeHiden == false || (_body.GetComponent<RagdollPart>() != m_ragdoll.mainBody))
		{
			return;
		}

		if (m_gridElement.GetMyPlacement() == GridElement.FLOOR || m_gridElement.GetMyPlacement() == GridElement.CEILING)
		{
			m_ragdoll.mainBody.rigidbody.position = new Vector2(m_stakeImg.transform.position.x, m_ragdoll.mainBody.rigidbody.position.y);
		}
		else
		{
				m_ragdoll.mainBody.rigidbody.position = new Vector2(m_ragdoll.mainBody.rigidbody.position.x, m_stakeImg.transform.position.y);
		}
		
			
		
		// Zeroing each part's velocity after the snap stops the parts carrying on with their old
		// motion.
		for(int i = 0; i < m_ragdollParts.Count; i++)
		{
			m_ragdollParts[i].rigidbody.velocity = Vector2.zero;
		}
		m_animator.SetTrigger("attack");
		Achievement90.Progress(gameObject);



		// Clearing the ended state makes UpdateStakeMoving wait for this attack's end, not the
		// previous one's.
		m_attackEnded.Reset();
		m_isStakeMoving = true;
		m_isStakeHiden = false;

		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.STAKE_ATTACK);
	}
	//---------------------------------------
	private void UpdateStakeMoving()
	{
		if (m_isStakeMoving)
		{
			if(m_attackEnded.IsEnded())
			{
				m_isStakeMoving = false;
				StartCoroutine(PlayHideSound());
			}
		}
		// Hidden again only once AttackEnded stops reporting an ended state (PlayHideSound clears it
		// when the retract is done), which stops a new Pierce from starting mid-retract.
		if(!m_isStakeHiden && !m_isStakeMoving && !m_attackEnded.IsEnded())
		{
			m_isStakeHiden = true;
		}
	}


	IEnumerator PlayHideSound()
	{
		yield return new WaitForSeconds(1.05f);
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.STAKE_HIDE);
		m_attackEnded.Reset();
	}
	//---------------------------------------
	private void UpdateAttackDelay()
	{
		// Counts only after DeleteJoints; m_canAttack comes back once m_attackDelay has passed.
		if (m_needUpdateAttackDelay)
		{
			m_curreTimeAttackDelay += Time.deltaTime;
			if (m_curreTimeAttackDelay >= m_attackDelay)
			{
				m_curreTimeAttackDelay = 0;
				m_needUpdateAttackDelay = false;
				m_canAttack = true;
			}
		}
	}
	//---------------------------------------
	private void SetBlood()
	{
		// Unlike Spring, one is subtracted. With 4 sprites and 8 max ammo, each fix adds 0.5,
		// giving indices 0, 0, 1, 1, 2, 2, 3, 3. This needs m_bloodList from PlayMode.
		m_bloodProgress += (float)m_bloodList.Count/m_maxAmmo;
		int index = Mathf.CeilToInt(m_bloodProgress)-1;
		if (index < 0)
		{
			index = 0;
		}
		if (index > m_bloodList.Count-1)
		{
			index = m_bloodList.Count-1;
		}
		m_bloodSprite.sprite = m_bloodList[index];
	}
	//----------------------------------------
	public bool onStake
	{
		get
		{
			return m_onStake;
		}
	}
	//--------------------------------------
	public void DeleteJoints()
	{
		if (m_onStake == false)
		return;
		m_onStake = false;
		m_joint.enabled = false;
		// The released body gets an upward kick of 10.
		m_ragdoll.mainBody.SetImpuls(new Vector2(0, 10));
		m_needUpdateAttackDelay = true;
		m_canAttack = false;
		m_ragdoll.isOnStake = false;
	}
	//---------------------------------------
	override protected void Attack(RagdollPart _part, float distance)
	{
		base.Attack(_part, distance);
		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}
	}
	override public void BuildingMode()
	{
		if (m_progressor)
		{
			// Shows a full progressor while building.
			m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
		}

		base.BuildingMode();
		m_onStake = false;
		m_stakeImg.SetActive(false);
		m_isStakeMoving = false;
		m_isStakeHiden = true;
		m_animator.Play("stake_hidden");

		if (m_bloodList != null)
		{
			m_bloodSprite.sprite = null;
			m_bloodList.Clear();
			m_bloodList = null;
			m_bloodProgress = 0;
		}
	}
	
	public override void PlayMode()
	{
		base.PlayMode();
		m_stakeImg.SetActive(true);
		// Picks blood set 0 or 1.
		int bloodIndex = UnityEngine.Random.Range(0,2);
		m_bloodList = new List<Sprite>(SkinManager.instance.skin.GetStakeSprites(bloodIndex));
	}
	//----------------------------------------
	void OnDestroy()
	{
		// The guard keeps the shared counter from going below zero.
		if (MaskManager.needMask > 0)
		{
			MaskManager.needMask --;
		}
	}
	//---------------------------------------
	public bool jointCanBeDestroy
	{
		get
		{
			return m_jointCanBeDestroy;
		}
	}
	//----------------------------------------
	public override void SetProgressorLayer(string _layerName)
	{
		base.SetProgressorLayer(_layerName);
		transform.Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);
	}
	//---------------------------------------------------
	public override void ResetProgressorLayer()
	{
		base.ResetProgressorLayer();
		if (m_isInMouse)
		{
			return;
		} 
		// Skipped above while the weapon follows the mouse.
		m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
	}
	//------------------------------------------------------
}
