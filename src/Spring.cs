/*
 * Runs a spring trap weapon. Start caches the animated children for the chosen type, SetParameters
 * sets the push direction from the placement when PlayMode begins, and the SpringAttack script on
 * the phBody child reports hits through AttakeRagdoll. Each accepted hit goes through Attack and
 * OnShot, which call Shot, push the ragdoll and play the animation. OnShot also flags phBody so
 * UpdateSpringBack snaps it back a tenth of a second later. m_canShot and m_shotDelay form a
 * cooldown that UpdateDelay refills. Above level 1, spending the last ammo arms a bomb that
 * explodes on the next contact once the cooldown passes.
 */
using UnityEngine;
using System.Collections.Generic;


public class Spring : BaseWeapon
{

	[SpaceAttribute(20)]
	public SpringType m_type;
	/// <summary>
	/// Countdown before phBody is snapped back after a shot; UpdateSpringBack reloads it to 0.1
	/// each time it expires.
	/// </summary>
	private float m_backDelay = 0.1f;
	protected float SPRING_IMPULSE = 200;

	private Vector2 m_springImpulse = new Vector2();
	private Vector2 m_impulsePoint = new Vector2();
	/// <summary>
	/// Direction of OnShot's extra push. The hit part gets direction * m_addImpulse, and each part
	/// in m_ragdollParts gets a third of that. SetParameters sets the direction per placement and
	/// normalizes it.
	/// </summary>
	private Vector2 m_addImpulseDirection = new Vector2(0, 1);
	private float m_addImpulse = 7;

	/// <summary>
	/// Cooldown gate: cleared by each accepted hit or bomb blast, and set again by UpdateDelay once
	/// m_shotDelay reaches m_attackDelay.
	/// </summary>
	private bool m_canShot = true;

	private GameObject phBody;
	private GameObject m_boom;
	private bool m_needBack;

	private  Animator m_animator;



	private CircleProgressor m_progressor;
	private float m_shotDelay = 0;

	/// <summary>
	/// True while the bomb is armed; it keeps UpdateDelay counting even with no ammo left.
	/// </summary>
	private bool m_needBoom;
	private DecalManager m_bloodManager;
	private float m_bloodProgress;
	private GameObject m_bombBlink;
	private Animator m_bloodAnim;
	private List<Sprite> m_bloodList;
	private SpriteRenderer m_bloodSprite;

	private string m_progressorLayer = "Weapons1Front";
	private int m_progressorOrderInLayer = 171;
	//--------------------------------------------
	protected override void Start()
	{
		base.Start();
		m_needFollowRagdollParts = false;
		// Looked up by name, so an object named DecalManager must exist when Start runs.
		m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

		phBody = gameObject.transform.Find("phBody").gameObject;
		// This changes the global collision matrix for layers 8 and 10, not just this object.
		Physics2D.IgnoreLayerCollision(8,10);

		// FIST caches only its Animator and leaves m_bloodAnim and m_bloodSprite null, which is
		// why later sprite writes check the type. LEFT and RIGHT share the side holder and differ
		// only in the sign of the impulse point.
		switch(m_type)
		{
			case SpringType.UP: 
				m_animator = transform.Find("spring_holder").Find("spring_animation_holder").gameObject.GetComponent<Animator>();
				m_bloodAnim = transform.Find("spring_holder").Find("spring_animation_holder").Find("spring_platform").Find("blood").GetComponent<Animator>();
				m_bloodSprite = transform.Find("spring_holder").Find("spring_animation_holder").Find("spring_platform").Find("blood").GetComponent<SpriteRenderer>();
				m_impulsePoint.Set(0,0);
				break;
			case SpringType.LEFT:
				m_animator = gameObject.transform.Find("spring_side_holder 1").Find("spring_side_animation_holder").gameObject.GetComponent<Animator>();
				m_bloodAnim = transform.Find("spring_side_holder 1").Find("spring_side_animation_holder").Find("spring_platform").Find("blood").GetComponent<Animator>();
				m_bloodSprite = transform.Find("spring_side_holder 1").Find("spring_side_animation_holder").Find("spring_platform").Find("blood").GetComponent<SpriteRenderer>();
				m_impulsePoint.Set(3,0);
				break;
			case SpringType.RIGHT:
				m_animator = gameObject.transform.Find("spring_side_holder 1").Find("spring_side_animation_holder").gameObject.GetComponent<Animator>();
				m_bloodAnim = transform.Find("spring_side_holder 1").Find("spring_side_animation_holder").Find("spring_platform").Find("blood").GetComponent<Animator>();
				m_bloodSprite = transform.Find("spring_side_holder 1").Find("spring_side_animation_holder").Find("spring_platform").Find("blood").GetComponent<SpriteRenderer>();
				m_impulsePoint.Set(-3,0);
				break;
			case SpringType.FIST: 
				m_animator = gameObject.transform.Find("fist_animation").gameObject.GetComponent<Animator>();
				m_impulsePoint.Set(0,0);
				break;
		}

		string springHolder = "spring_holder";
		string springAnimation = "spring_animation_holder";
		// UP and FIST keep the default names, so a FIST object also needs spring_holder with
		// fire_02 and bomb children.
		switch(m_type)
		{
			case SpringType.LEFT:
			case SpringType.RIGHT:
				springHolder = "spring_side_holder 1";
				springAnimation = "spring_side_animation_holder";
				break;
		}
		m_boom = transform.Find(springHolder).Find(springAnimation).Find("fire_02").gameObject;
		m_bombBlink = transform.Find(springHolder).Find(springAnimation).Find("bomb").gameObject;

		m_progressor = gameObject.transform.Find("circle_progressor").gameObject.GetComponent<CircleProgressor>();


		// Must run after m_progressor is assigned, since it writes to it.
		ResetProgressorLayer();

	}
	//--------------------------------------------
	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch(m_lvl)
		{
			case 1: break;
			case 2: m_gridElement.SetMyPlacementMode(4); break;
			case 3: m_gridElement.SetMyPlacementMode(4 + 8 + 1); break;
		}
		m_grid.SetZonesVisible(true, false);
	}
	//------------------------------------------
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		// Time.deltaTime read inside FixedUpdate returns the fixed step, so both timers advance
		// once per physics step.
		UpdateSpringBack();
		UpdateDelay();
	}
	//------------------------------------------
	private void UpdateDelay()
	{
		// With no ammo and no armed bomb, the timer stops. m_canShot then stays false, and
		// contacts only spawn blood decals.
		if (m_ammo > 0 || m_needBoom)
		{
			m_shotDelay += Time.deltaTime;
			if (m_shotDelay >= m_attackDelay)
			{
				m_canShot = true;
			}
		}
	}

	//------------------------------------------
	protected void OnShot(RagdollPart _part)
	{
		m_needBack = true;
		_part.SetImpuls(m_addImpulseDirection * m_addImpulse);
		for(int i = 0; i < m_ragdollParts.Count; i++)
		{
			m_ragdollParts[i].SetImpuls(m_addImpulseDirection * m_addImpulse / 3);
		}

		// Reads m_ammo as it is after Attack's Shot call; at level 1 the break trigger is never
		// set.
		if (m_ammo == 0 && m_lvl > 1)
		{
			m_animator.SetTrigger("break");
		} 
		else
		{
			m_animator.SetTrigger("attack");
		}
		SoundManager.PlaySpring(1.0f);
		Achievement5.Progress();
		if (_part.GetRagdoll().isInDeathRay)
		{
			Achievement85.Progress();
		}
	}
	//------------------------------------------
	override protected void Attack(RagdollPart _part, float distance)
	{
		
		// Dead parts skip Shot but still get the push, animation and sound from OnShot.
		if (_part.isDead == false)
		{
			Shot(_part, distance, true);
		}
		OnShot(_part);

		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}
		Achievement7.AddPlacement(m_gridElement.GetMyPlacement());
	}
	//------------------------------------------
	private void UpdateSpringBack()
	{
		if (m_needBack)
		{
			m_backDelay -= Time.deltaTime;
			if (m_backDelay <= 0)
			{
				m_needBack = false;
				m_backDelay = 0.1f;
				// Restores phBody's rest pose and clears its motion, so each shot starts from the
				// same place.
				phBody.transform.localPosition = new Vector3(0,-1.013f,0);
				phBody.transform.localEulerAngles = new Vector3(0,0,90);
				phBody.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
				phBody.GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
			}
		}
	}
	//--------------------------------------------
	override public void PlayMode()
	{
		base.PlayMode();

		// In play the colliders are solid, so contacts reach OnCollisionEnter2D in SpringAttack;
		// BuildingMode turns them back into triggers.
		phBody.GetComponent<BoxCollider2D>().isTrigger = false;
		if (m_type != SpringType.FIST)
		gameObject.transform.Find("baseBody").gameObject.GetComponent<BoxCollider2D>().isTrigger = false;
		

		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}


		SetParameters();
		// Random.Range with int arguments excludes the max, so this picks blood set 0 or 1.
		int bloodIndex = UnityEngine.Random.Range(0,2);
		m_bloodList = new List<Sprite>(SkinManager.instance.skin.GetSpringSprites(bloodIndex));

	}
	//---------------------------------------
	override public void BuildingMode()
	{
		m_needBoom = false;
		m_bombBlink.SetActive(false);
		m_bombBlink.GetComponent<Animator>().SetBool("idle", false);

		base.BuildingMode();
		m_boom.SetActive(false);

		phBody.GetComponent<BoxCollider2D>().isTrigger = true;
		if (m_type != SpringType.FIST)
		gameObject.transform.Find("baseBody").gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
		

		if (m_progressor)
		{
			m_progressor.SetVals(m_ammo, m_maxAmmo);
		}
		// m_bloodList is only non-null after a PlayMode. Zeroing the progress makes the next round
		// start from the first blood sprite again.
		if (m_bloodList != null)
		{
			m_bloodProgress = 0;
			if (m_type != SpringType.FIST)
			m_bloodSprite.sprite = null;
			m_bloodList.Clear();
			m_bloodList = null;
		}

		switch(m_type)
		{
			case SpringType.UP: m_animator.Play("spring_still"); break;
			case SpringType.LEFT:
			case SpringType.RIGHT: m_animator.Play("spring_side_still"); break;
		}


		// Clears the bugs SpringAttack collected during play.
		phBody.GetComponent<SpringAttack>().Reset();
	}
	//--------------------------------------------
	private void SetParameters()
	{
		// Placement decides which axis phBody is frozen on and the sign of m_springImpulse. For
		// side types it also sets the impulse point and the diagonal push. On a RIGHT wall the
		// animator's parent is mirrored in x for RIGHT and unmirrored for LEFT. FIST matches no
		// type branch, so its direction keeps its current value, initially (0,1).
		switch(gameObject.GetComponent<GridElement>().GetMyPlacement())
		{
			case GridElement.FLOOR: 
				phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
				m_springImpulse.y = SPRING_IMPULSE;
				if (m_type == SpringType.LEFT)
				m_addImpulseDirection.Set(-1,1);
				if (m_type == SpringType.RIGHT)
				m_addImpulseDirection.Set(1,1);
				if (m_type == SpringType.UP)
				m_addImpulseDirection.Set(0,1);
				break;
			case GridElement.CEILING:   
				phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;
				m_springImpulse.y = -SPRING_IMPULSE; 
				if (m_type == SpringType.LEFT)
				{
					m_impulsePoint.Set(-3,0);
					m_addImpulseDirection.Set(1,-1);
				}
				if (m_type == SpringType.RIGHT)
				{
					m_impulsePoint.Set(3,0);
					m_addImpulseDirection.Set(-1,-1);
				}
				if (m_type == SpringType.UP)
				m_addImpulseDirection.Set(0,-1);
				break;
			case GridElement.LEFT:   phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
					m_springImpulse.x = SPRING_IMPULSE;
					if (m_type == SpringType.LEFT)
				{
					m_impulsePoint.Set(0,-3);
					m_addImpulseDirection.Set(1,1);
				}
				if (m_type == SpringType.RIGHT)
				{
					m_impulsePoint.Set(0,3);
					m_addImpulseDirection.Set(1,-1);
				}
				if (m_type == SpringType.UP)
				m_addImpulseDirection.Set(1,0);
				break;
			case GridElement.RIGHT:   phBody.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
					m_springImpulse.x = -SPRING_IMPULSE; 
					if (m_type == SpringType.LEFT)
				{
					m_impulsePoint.Set(0,3);
					m_animator.transform.parent.localScale = new Vector3(1,1,1);
					m_addImpulseDirection.Set(-1,-1);
				}
				if (m_type == SpringType.RIGHT)
				{
					m_impulsePoint.Set(0,-3);
					m_animator.transform.parent.localScale = new Vector3(-1,1,1);
					m_addImpulseDirection.Set(-1,1);
				}
				if (m_type == SpringType.UP)
				m_addImpulseDirection.Set(-1,0);
				break;
		}
		// Side types scale the axis component just set by 0.3, so 200 becomes 60.
		if (m_type == SpringType.UP)
			phBody.GetComponent<Rigidbody2D>().constraints |= RigidbodyConstraints2D.FreezeRotation;
		else
		{
			if (m_springImpulse.x != 0)
			m_springImpulse.x*=0.3f;
			if (m_springImpulse.y != 0)
			m_springImpulse.y*=0.3f;
		}

		// A diagonal like (-1,1) becomes about (-0.707,0.707), so OnShot's push has size 7 in
		// every direction.
		m_addImpulseDirection.Normalize();
	}
	//-------------------------------
	public void AttakeRagdoll(RagdollPart _part)
	{
		// A blood decal spawns on every live contact, even when the cooldown then rejects the
		// shot.
		Vector3 axis = new Vector3(1, 0, 0);
		axis = gameObject.transform.TransformVector(axis);
		m_bloodManager.SpawnSpringBlood(_part.transform.position,axis);
		
		// An armed bomb explodes around m_radiusRenderer's position instead of firing. Clearing
		// m_canShot makes the check below return, so no Attack follows the blast.
		if (m_needBoom && m_canShot)
		{
			m_bombBlink.GetComponent<Animator>().SetBool("idle", true);
			m_boom.SetActive(true);
			m_needBoom = false;
			m_canShot = false;
			Vector3 center = m_radiusRenderer.transform.position;
			center.z = 0;
			Functions.ExplotionDamageAndImpulse(_part.GetRagdoll(), center, 2, 3, 10, m_gridElement.GetWeaponType(), gameObject);
			// Wall placements show the vertical ring; floor and ceiling show the horizontal one.
			if (m_gridElement.GetMyPlacement() == GridElement.LEFT || m_gridElement.GetMyPlacement() == GridElement.RIGHT)
			{
				m_boom.transform.Find("ringH").gameObject.SetActive(false);
				m_boom.transform.Find("ringV").gameObject.SetActive(true);
			}
			else
			{
				m_boom.transform.Find("ringH").gameObject.SetActive(true);
				m_boom.transform.Find("ringV").gameObject.SetActive(false);
			}
			SoundManager.PlaySpringExplosion(1.0f);
		}
		// Also refuses while the animator is still in spring_action.
		if (m_canShot == false || m_animator.GetCurrentAnimatorStateInfo(0).IsName("spring_action"))
		{
			return;
		}
		
		m_canShot = false;
		m_shotDelay = 0;
		Attack(_part, 0);
		// Blood advances by count/maxAmmo per shot; with 10 ammo and 5 sprites that is 0.5, so the
		// indices are 1, 1, 2, 2... up to 4. This needs PlayMode to have filled m_bloodList.
		m_bloodProgress += (float)m_bloodList.Count / m_maxAmmo;
		int bloodIndex = Mathf.CeilToInt(m_bloodProgress);
		if (bloodIndex > m_bloodList.Count - 1)
		{
			bloodIndex = m_bloodList.Count - 1;
		}
		// FIST has no blood sprite, but the index computation above still needs m_bloodList.
		if (m_type != SpringType.FIST)
		m_bloodSprite.sprite = m_bloodList[bloodIndex];
		// Arms the bomb. Because m_needBoom is now true, UpdateDelay keeps counting, so the bomb
		// can go off after m_attackDelay.
		if (m_ammo == 0 && m_lvl  > 1)
		{
			m_needBoom = true;
			m_bombBlink.SetActive(true);
		}
			
	}
	//---------------------------------------------------
	public Vector2 impulseDirection
	{
		get
		{
			// SpringAttack reads this to push bugs along the same line.
			return m_addImpulseDirection;
		}

	}
	//---------------------------------------------------
	public override void SetProgressorLayer(string _layerName)
	{
		base.SetProgressorLayer(_layerName);
		// Looks the progressor up again and pairs the new layer with the fixed order 171.
		transform.Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);
	}
	//---------------------------------------------------
	public override void ResetProgressorLayer()
	{
		base.ResetProgressorLayer();
		// While the weapon follows the mouse, the progressor keeps its current layer.
		if (m_isInMouse )
		{
			return;
		} 
		m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
	}




	//-----------------------------------------------------
	public enum SpringType{UP, LEFT, RIGHT, FIST}
}
