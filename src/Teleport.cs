/*
 * Turns a placed grid weapon into a portal: in play mode it takes a direction from where it is
 * placed, casts a ray that way to find the wall collider tagged and named "walls", and has the
 * WallManager divide that wall around its position. Start looks up child objects under the
 * animation object, so SetCurrTeleportAnim must be called before Start. BuildingMode puts the
 * animator, the gravity sensor and the TeleportManager back to their start. The state property is
 * read by TeleportGravitySensor to choose between pulling and pushing bodies, and ChangeAnim
 * drives the animator's "in" and "out" flags.
 */
using UnityEngine;
using System;

public class Teleport : BaseWeapon
{
	public const int GRAVITATION_FROM = 0;
	public const int GRAVITATION_IN = 1;

	public const int ANIM_IN = 2;
	public const int ANIM_OUT = 3;
	public const int ANIM_NORMAL = 4;

	private Animator m_animator;
	private int m_teleportState = GRAVITATION_IN;
	private int m_animState = ANIM_NORMAL;

	private GameObject m_teleportAnim;
	private GameObject m_cameraFonFront;
	private GameObject m_frontPart;
	private Vector2 m_direction = new Vector2();
	private Vector2 m_partPos = new Vector2();
	private Bounds m_gravityBounds = new Bounds();
	private Vector2 m_gravityImpuls = new Vector2(0, -0.015f);
	private bool m_isFirst;

	private TeleportManager m_teleportManager;

	override protected void Start()
	{
		base.Start();
		// If SetCurrTeleportAnim has not set m_teleportAnim by now, this line throws a
		// NullReferenceException.
		m_animator = m_teleportAnim.transform.Find("portal_animation_holder").gameObject.GetComponent<Animator>();
		m_cameraFonFront = m_teleportAnim.transform.Find("Camera").gameObject;
		m_frontPart = m_teleportAnim.transform.Find("frontPart").gameObject;
		m_frontPart.GetComponent<MeshRenderer>().sortingLayerName = "Weapons1Front";
		m_frontPart.GetComponent<MeshRenderer>().sortingOrder = 141;
		m_teleportManager = GameObject.Find("Managers").GetComponent<TeleportManager>();
		GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI().DisableTeleportButton();
	}

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch(m_lvl)
		{
		case 1:
			break;
		case 2:
			break;
		}
		m_grid.SetZonesVisible(true, false);
	}

	override public void BuildingMode()
	{
		base.BuildingMode();
		// This does nothing when the animation is already ANIM_NORMAL, so it is cheap to call on
		// every switch into building mode.
		ChangeAnim(ANIM_NORMAL);
		transform.Find("teleportWalls").Find("sensorGravity").GetComponent<TeleportGravitySensor>().Reset();
		m_cameraFonFront.SetActive(false);
		m_frontPart.SetActive(false);

		m_teleportManager.Reset();
		m_teleportManager.DestroyCube();
	}

	override public void PlayMode()
	{
		base.PlayMode();
		transform.Find("teleportWalls").Find("sensorGravity").gameObject.GetComponent<TeleportGravitySensor>().PlayMode();
		m_cameraFonFront.SetActive(true);
		m_frontPart.SetActive(true);
		// If no hit passes the filter below, this default value is kept and a null collider is
		// passed on to Divide.
		RaycastHit2D rayHitted = new RaycastHit2D();
		int placement = gameObject.GetComponent<GridElement>().GetMyPlacement();

		// A placement not listed here keeps the previous direction, which is zero the first time.
		switch(placement)
		{
		case GridElement.FLOOR:
			m_direction = Vector2.down;
			break;
		case GridElement.CEILING:
			m_direction = Vector2.up;
			break;
		case GridElement.LEFT:
			m_direction = Vector2.left;
			break;
		case GridElement.RIGHT:
			m_direction = Vector2.right;
			break;
		}

		Transform wall = transform.Find("teleportWalls").Find("wallForDisco");
		if(placement == GridElement.LEFT || placement == GridElement.RIGHT)
		{
			wall.localPosition = new Vector3(-0.17f, wall.localPosition.y, wall.localPosition.z);
		}
		// Init copies m_direction, so it has to run after the switch above; if the order were
		// swapped, the sensor would push along a stale or zero direction.
		gameObject.transform.Find("teleportWalls").Find("sensorGravity").gameObject.GetComponent<TeleportGravitySensor>().Init();
		RaycastHit2D[] hits = Physics2D.RaycastAll(gameObject.transform.position, m_direction);
		// When several hits match, the one latest in the array is used.
		for(int i = 0; i <= hits.Length-1; i++)
		{
			if(hits[i].collider.gameObject.tag == "walls" && hits[i].collider.gameObject.name == "walls")
			{
				rayHitted = hits[i];
			}
		}
		GameObject.Find("walls").GetComponent<WallManager>().Divide(placement, gameObject.transform.position, 2, (BoxCollider2D)rayHitted.collider);



	}

	void UpdateGravity()
	{
	}

	void GravityIN()
	{
		bool found = false;
		for(int i = 0; i < m_ragdollParts.Count; i++)
		{
			m_partPos = m_ragdollParts[i].rigidbody.position;
			m_gravityBounds.size = new Vector3(2.0f, 3, 0);
			// The box is 2 by 3 with its lower left corner on the teleport, so for a teleport at
			// (0,0) it covers x 0..2 and y 0..3.
			m_gravityBounds.center = new Vector3(gameObject.transform.position.x+m_gravityBounds.size.x/2, gameObject.transform.position.y+m_gravityBounds.size.y/2, 0);
			if(m_gravityBounds.Intersects(m_ragdollParts[i].gameObject.GetComponent<BoxCollider2D>().bounds) && !found)
			{
				found = true;
				Debug.Log("AAAA");
			}
		}
	}

	void GravityFROM()
	{
		for(int i = 0; i < m_ragdollParts.Count; i++)
		{
			m_partPos = m_ragdollParts[i].rigidbody.position;
			m_gravityBounds.size = new Vector3(2f, 3, 0.0f);
			// Here the box hangs below the teleport, with its upper left corner on it, so at (0,0)
			// it covers x 0..2 and y -3..0.
			m_gravityBounds.center = new Vector3(gameObject.transform.position.x + m_gravityBounds.size.x / 2, gameObject.transform.position.y - m_gravityBounds.size.y / 2, 0.0f);
			if(m_gravityBounds.Intersects(m_ragdollParts[i].gameObject.GetComponent<BoxCollider2D>().bounds))
			{
				// The impulse has length 0.015 and points along the placement direction; on a
				// floor that gives (0, -0.015).
				m_ragdollParts[i].SetImpuls(m_direction * m_gravityImpuls.magnitude);
			}
		}
	}

	public void ChangeAnim(int _state)
	{
		// The early return keeps the animator's flags from being set again for the same state. A
		// value outside the three cases still gets stored, but the flags stay as they were.
		if(m_animState == _state) return;

		switch(_state)
		{
		case ANIM_IN:
			m_animator.SetBool("out", false);
			m_animator.SetBool("in", true);
			break;
		case ANIM_OUT:
			m_animator.SetBool("out", true);
			m_animator.SetBool("in", false);
			break;
		case ANIM_NORMAL:
			m_animator.SetBool("out", false);
			m_animator.SetBool("in", false);
			break;
		}

		m_animState = _state;
	}

	public void SetCurrTeleportAnim(GameObject _anim)
	{
		m_teleportAnim = _anim;
	}

	public int state
	{
		// The default is GRAVITATION_IN. TeleportGravitySensor sets it back to that whenever a
		// collider leaves while it is GRAVITATION_FROM.
		get{ return m_teleportState; }
		set{ m_teleportState = value; }
	}

	public Vector2 direction
	{
		get { return m_direction; }
	}

	public void SetAsFirst()
	{
		m_isFirst = true;
	}

	public bool IsFirst()
	{
		return m_isFirst;
	}

	public void PlaySoundIn()
	{
        bool playCommonSound = WeaponSound.PlayInTeleport(_audioSource, 1.0f);

		if(playCommonSound == true)
		{
			// Range over ints leaves out the upper bound, so this gives 1 to 100, and values 1, 2
			// and 3 give a 3 in 100 chance. The roll is made only when the common sound played.
			int chanceForWillhelm = UnityEngine.Random.Range(1, 101);

			if(chanceForWillhelm < 4)
			{
				SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.WILHELM_SCREAM, 1.0f, true);
			}

		}
	}

	public void PlaySoundOut()
	{
		SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.TELEPORT_OUT, 1.0f, true);
	}

}
