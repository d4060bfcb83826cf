/*
 * Drives a twelve-part 2D ragdoll. Init looks up each RagdollPart under fixed child names, gives
 * each a health pool and freezes the torso, head and upper arms until Drop releases them. It also
 * wires in the shared managers and audio sources, so Init must run before any other member is
 * used. Two lists share the parts: m_arrPartOfRagdoll holds every part Init added, while
 * m_arrNotDeadPartOfRagdoll loses a part in SetAsDead and is emptied by TurnOnFatality, so effects
 * that loop over it skip torn-off parts. DealDamage routes a hit through recursive calls that
 * split it between limbs and torso, and Update batches that damage for DamagesManager and ends the
 * round once the ragdoll has been neither hit nor moved for two seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ragdoll : MonoBehaviour
{
	public GameObject m_iceSparksPrefab;

	private List<RagdollPart> m_arrPartOfRagdoll = new List<RagdollPart> ();
	private List<RagdollPart> m_arrNotDeadPartOfRagdoll = new List<RagdollPart> ();
	private bool m_inAcidFatality = false;
	private bool m_isOnRocket = false;
	private bool m_isInDethRay = false;
	private bool m_isOnStake = false;
	private bool m_isOnHook = false;
	private bool m_isOnSpikes = false;
	private bool m_inBlackhole = false;
	private bool m_inZeroG = false;
	private bool m_inGravityGun = false;
	private bool m_inTeleport = false;
	/// <summary>
	/// Number of gravity guns holding the ragdoll at once; m_inGravityGun is cleared only when this
	/// returns to 0.
	/// </summary>
	private int m_inGravityGuns = 0;
	/// <summary>
	/// Number of active hooks, maintained by the isOnHook setter.
	/// </summary>
	private int m_countHook = 0;
	private GameObject m_rocket;
	private GameObject m_deathRay;
	private bool m_isTeleportation = false;
	private DecalManager m_decalManager;
	private bool m_inShock = false;
	private FatalityManager m_fatalityManager;
	/// <summary>
	/// Filled by TurnOnFatality with the three parts left at the kill; Stop and StartBurn act only
	/// on these.
	/// </summary>
	private List<RagdollPart> m_fireFatalityBurnList = new List<RagdollPart>();
	/// <summary>
	/// Starts true so Update cannot end a round before Drop arms it; Update sets it true again when
	/// it calls RoundEnd, so each Drop yields at most one RoundEnd.
	/// </summary>
	private bool m_roundEnded = true;
	/// <summary>
	/// Last position of body0 that counted as movement; only a jump of more than
	/// PREV_POS_CHANGE_DELTA away from it replaces it.
	/// </summary>
	private Vector3 m_prevPos = new Vector3 ();
	
	private RagdollPart m_head;
	private RagdollPart m_body0;
	private RagdollPart m_body1;
	private RagdollPart m_body2;
	private RagdollPart m_legL0;
	private RagdollPart m_legL1;
	private RagdollPart m_legR0;
	private RagdollPart m_legR1;
	private RagdollPart m_armL0;
	private RagdollPart m_armL1;
	private RagdollPart m_armR0;
	private RagdollPart m_armR1;
	private bool m_inFatality = false;
	private DamagesManager m_damagesManager;
	private float m_timeSinceLastDamage = 0.0f;
	private float m_timeSincePosChanged = 0.0f;
	private const float PREV_POS_CHANGE_DELTA = 0.1f;
	private const float WAIT_TIME_TO_SCENE_END = 2.0f;
	/// <summary>
	/// Seconds since the last shock decal; it starts above TIMEOT_ELECTRICK_DECALE so the first
	/// StartShock spawns one.
	/// </summary>
	private float _lastTimeoutElectrickShock = 1.0f;

	private const float HEALTH_MULTIPLER = 10.0f;
	/// <summary>
	/// Equals the sum of the base values in InitHealth: 1500 + 3×1600 + 1500 + 1300 + 1500 + 1300 +
	/// 1300 + 800 + 1300 + 800 = 16100.
	/// </summary>
	public const float TOTAL_HEALTH_NORMAL_RAGDOLL = 16100.0f;
	public const float SANDBOX_HEALTH_MULTIPLER = 5.0f;
	private const float TIMEOT_ELECTRICK_DECALE = 0.4f;
	/// <summary>
	/// Share of a limb or head hit passed on to the torso in DealDamage, e.g. 15 of a 100-point
	/// hit.
	/// </summary>
	private const float SOME_BODY_DAMAGE_MUL = 0.15f;
	
	public static Vector2 UP_DAMAGE_AIM = new Vector2(0.0f, 1.0f);
	private int m_partsInWater = 0;
	
	/// <summary>
	/// Number of active zero-G sources; gravity is switched off on the first and restored when
	/// ReduceZeroG brings this back to 0.
	/// </summary>
	private int m_zeroG = 0;
	private ZeroGEffect m_zeroGEffect;

	/// <summary>
	/// Damage gathered through IncDamageOnThisUpdate and handed to DamagesManager in one AddDamage
	/// call by Update.
	/// </summary>
	private float m_damageOnThisUpdate = 0.0f;
	/// <summary>
	/// Time since the last flush; it keeps running while nothing is pending, so the first damage
	/// after a pause of over 0.5 s is flushed on the next Update.
	/// </summary>
	private float m_damageWaitTime = 0.0f;
	/// <summary>
	/// Time since the last DealDamage or flush; a 0.3 s quiet spell also triggers the flush.
	/// </summary>
	private float m_noDamageTime = 0.0f;

	/// <summary>
	/// Cached result of GetTotalHealth, valid while the part count equals _countRagdollPart; the -1
	/// there forces the first call to compute it.
	/// </summary>
	private int _totalHealthCashed = 100500;
	private int _countRagdollPart = -1;

	private AudioSource _audioSource;

	/// <summary>
	/// Every part field and manager reference is null until this runs. A renamed child makes Find
	/// return null and the following .gameObject access throw.
	/// </summary>
	public void Init()
	{
		m_head = gameObject.transform.Find("head").gameObject.GetComponent<RagdollPart>();
		
		m_body0 = gameObject.transform.Find("body").Find("body0").gameObject.GetComponent<RagdollPart>();
		m_body1 = gameObject.transform.Find("body").Find("body1").gameObject.GetComponent<RagdollPart>();
		m_body2 = gameObject.transform.Find("body").Find("body2").gameObject.GetComponent<RagdollPart>();
		
		m_legL0 = gameObject.transform.Find("legL").Find("legL0").gameObject.GetComponent<RagdollPart>();
		m_legL1 = gameObject.transform.Find("legL").Find("legL1").gameObject.GetComponent<RagdollPart>();
		
		m_legR0 = gameObject.transform.Find("legR").Find("legR0").gameObject.GetComponent<RagdollPart>();
		m_legR1 = gameObject.transform.Find("legR").Find("legR1").gameObject.GetComponent<RagdollPart>();
		
		m_armL0 = gameObject.transform.Find("armL").Find("armL0").gameObject.GetComponent<RagdollPart>();
		m_armL1 = gameObject.transform.Find("armL").Find("armL1").gameObject.GetComponent<RagdollPart>();
		
		m_armR0 = gameObject.transform.Find("armR").Find("armR0").gameObject.GetComponent<RagdollPart>();
		m_armR1 = gameObject.transform.Find("armR").Find("armR1").gameObject.GetComponent<RagdollPart>();
		
		// Index 0 is the head and index 1 is body0; mainBody relies on that position.
		m_arrPartOfRagdoll.Add (m_head);
		m_arrPartOfRagdoll.Add (m_body0);
		m_arrPartOfRagdoll.Add (m_body1);
		m_arrPartOfRagdoll.Add (m_body2);
		m_arrPartOfRagdoll.Add (m_legL0);
		m_arrPartOfRagdoll.Add (m_legL1);
		m_arrPartOfRagdoll.Add (m_legR0);
		m_arrPartOfRagdoll.Add (m_legR1);
		m_arrPartOfRagdoll.Add (m_armL0);
		m_arrPartOfRagdoll.Add (m_armL1);
		m_arrPartOfRagdoll.Add (m_armR0);
		m_arrPartOfRagdoll.Add (m_armR1);

		// Health must be set before anything reads GetTotalHealth, whose cache is built from the
		// parts' max health.
		if(GameMode.GetInSandbox()==true)
		{
			InitHealthForSandboxMode();
		}
		else
		{
			InitHealthForPlayMode();
		}

		// The alive list starts as a separate copy, so later removals from it leave
		// m_arrPartOfRagdoll intact.
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
			m_arrNotDeadPartOfRagdoll.Add( m_arrPartOfRagdoll[i] );
		
		// These four stay frozen until Drop calls UnfreezPos on the same four.
		m_body0.FreezAll();		
		m_head.FreezAll();
		
		m_armL0.FreezAll();
		m_armR0.FreezAll();
		
		// IgnoreLayerCollision is a global physics setting, so these layer pairs stop colliding
		// for every object on layers 9, 11 and 12, not only for this ragdoll.
		Physics2D.IgnoreLayerCollision(9, 11);
		Physics2D.IgnoreLayerCollision(11, 12);
		Physics2D.IgnoreLayerCollision(11, 11);
		Physics2D.IgnoreLayerCollision(12, 12);
		Physics2D.IgnoreLayerCollision(9, 9);
		Physics2D.IgnoreLayerCollision(9, 12);

		// Each manager is taken from Game.instance first and looked up by scene object name only
		// if that field is null.
		m_decalManager = Game.instance.decalManager;
		if(m_decalManager == null)
			m_decalManager = (GameObject.Find("DecalManager")).GetComponent<DecalManager>();

		m_fatalityManager = Game.instance.fatalityManager;
		if(m_fatalityManager == null)
			m_fatalityManager = (GameObject.Find("FatalityManager")).GetComponent<FatalityManager>();

		m_zeroGEffect = ZeroGEffect.instance;
		if(m_zeroGEffect == null)
		{
			GameObject zeroGEffect = GameObject.Find ("ZeroGEffect");
			m_zeroGEffect = zeroGEffect.GetComponent<ZeroGEffect>();
		}

		DontDestroyOnLoad (this.gameObject);

		m_damagesManager = Game.instance.damagesManager;
		if(m_damagesManager == null)
			m_damagesManager = (GameObject.Find("DamagesManager")).GetComponent<DamagesManager>();

		// Needs at least two AudioSource components in the hierarchy: the first becomes the main
		// source returned by audioSourceMain, the second the idle source.
		AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();
		_audioSource = audioSources[0];

		SoundManager.SetRagdollAudioSource(_audioSource);
		SoundManager.SetRagdollAudioSourceIdle(audioSources[1]);

		HelmetManager.instance.SetCurrentHelmet (false);
	}

	/// <summary>
	/// Same as the sandbox variant but with multiplier 1; both refresh the health GUI record marker
	/// afterwards.
	/// </summary>
	public void InitHealthForPlayMode()
	{
		InitHealth (1.0f);

		GUIManager gm = GameObject.Find("Canvas").GetComponent<GUIManager>();
		gm.GetHealthGUI().UpdateRecordPos(true, true);
	}

	public void InitHealthForSandboxMode()
	{
		InitHealth (SANDBOX_HEALTH_MULTIPLER);
		
		GUIManager gm = GameObject.Find("Canvas").GetComponent<GUIManager>();
		gm.GetHealthGUI().UpdateRecordPos(true, true);
	}

	/// <summary>
	/// Scales each part's base health by mult; in sandbox (5) the head gets 1500 × 5 = 7500 and the
	/// whole ragdoll 16100 × 5 = 80500.
	/// </summary>
	private void InitHealth(float mult) {

		m_head.Init (1500 * mult, HealthGUI.HEAD);
		
		m_body0.Init (1600 * mult, HealthGUI.BODY0);
		m_body1.Init (1600 * mult, HealthGUI.BODY1);
		m_body2.Init (1600 * mult, HealthGUI.BODY2);
		
		m_legL0.Init (1500 * mult, HealthGUI.LLEG0);
		m_legL1.Init (1300 * mult, HealthGUI.LLEG1);
		
		m_legR0.Init (1500 * mult, HealthGUI.RLEG0);
		m_legR1.Init (1300 * mult, HealthGUI.RLEG1);
		
		m_armL0.Init (1300 * mult, HealthGUI.LHAND0);
		m_armL1.Init (800 * mult, HealthGUI.LHAND1);
		
		m_armR0.Init (1300 * mult, HealthGUI.RHAND0);
		m_armR1.Init (800 * mult, HealthGUI.RHAND1);

	}
	
	void Update()
	{
		float dt = Time.deltaTime;

		m_timeSinceLastDamage += dt;
		m_timeSincePosChanged += dt;

		_lastTimeoutElectrickShock += dt;

		float deltaPos = 0.0f;

		// The Unity bool test is false for a missing or destroyed body0, so the distance stays 0
		// and the movement timer is not reset.
		if(m_body0)
		{
			deltaPos = Vector3.Distance(m_prevPos, m_body0.transform.position);
		}

		// Movement is measured from m_prevPos, not from the last frame, so slow drift still resets
		// the timer once it adds up to more than 0.1 units, while jitter below that does not.
		if(deltaPos > PREV_POS_CHANGE_DELTA)
		{
			m_prevPos = m_body0.transform.position;
			m_timeSincePosChanged = 0.0f;
		}

		// The round ends only after both 2 s without damage and 2 s without movement, and only
		// while Drop has armed it.
		if(m_timeSinceLastDamage > WAIT_TIME_TO_SCENE_END &&
		   m_timeSincePosChanged > WAIT_TIME_TO_SCENE_END &&
		   !m_roundEnded)
		{
			m_roundEnded = true;

			GameObject.Find("Game").GetComponent<Game>().RoundEnd();
		}

		m_damageWaitTime += dt;
		m_noDamageTime += dt;

		// Sandbox achievements are checked every frame against the summed damage of all parts;
		// each is opened only if it is not already reported as opened.
		if(GameMode.GetInSandbox())
		{
			float currentDamage = GetTotalDamage();
			
			if(currentDamage >= 20000)
			{
				if(!GameSave.IsSteamAchievementOpened(SteamAchievements.I_DESTROYED_THE_RAGDOLL_20K))
				{
					GameSave.OpenSteamAchievement(SteamAchievements.I_DESTROYED_THE_RAGDOLL_20K);
				}
			}
			
			if(currentDamage >= 30000)
			{
				if(!GameSave.IsSteamAchievementOpened(SteamAchievements.I_DESTROYED_THE_RAGDOLL_30K))
				{
					GameSave.OpenSteamAchievement(SteamAchievements.I_DESTROYED_THE_RAGDOLL_30K);
				}
			}
		}

		// Flushes pending damage after 0.3 s with no new DealDamage, or once 0.5 s have passed
		// since the last flush, so continuous damage is still reported about twice a second.
		if(m_damageWaitTime  > 0.5f || m_noDamageTime > 0.3f)
		{
			if(m_damageOnThisUpdate > 0)
			{
				m_damagesManager.AddDamage(m_body0.transform.position, m_damageOnThisUpdate);
				m_damageOnThisUpdate = 0.0f;
				m_damageWaitTime = 0.0f;
				m_noDamageTime = 0.0f;
			}
		}
	}
	
	void FixedUpdate()
	{
		UpdateAngle();
	}
	
	void UpdateAngle() {
	}

	public AudioSource audioSourceMain
	{
		get{
			return _audioSource;
		}
	}
	
	/// <summary>
	/// Returns the alive list object itself, not a copy, so callers see later removals.
	/// </summary>
	public List<RagdollPart> GetPartsOfRagdoll()
	{
		return m_arrNotDeadPartOfRagdoll;
	}
	
	/// <summary>
	/// Removing a part that is already gone leaves the list unchanged, but the torn-limb sound
	/// still plays.
	/// </summary>
	public void SetAsDead(RagdollPart _part)
	{
		m_arrNotDeadPartOfRagdoll.Remove( _part );

		SoundManager.PlayTornLimb(1.0f);
	}
	
	/// <summary>
	/// Only alive parts change; torn-off parts keep their current gravity scale.
	/// </summary>
	public void SetGravityScale(float _scale)
	{
		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
			m_arrNotDeadPartOfRagdoll[i].gameObject.GetComponent<Rigidbody2D>().gravityScale = _scale;
	}
	
	/// <summary>
	/// Sets constraints to none on all parts, dead ones included.
	/// </summary>
	public void ResetConstraints()
	{
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
			m_arrPartOfRagdoll[i].rigidbody.constraints = 0;
	}
	/// <summary>
	/// Index 1 of the full list, which Init fills with body0.
	/// </summary>
	public RagdollPart mainBody{
		get{return m_arrPartOfRagdoll[1];}
	}
	public bool isTeleportation{
		get{return m_isTeleportation;}
	}
	
	public bool isInTeleport{
		get{return m_inTeleport;}
		set{
			m_inTeleport = value;
		}
		
	}
	public bool isInAcidInFatality{
		get{return m_inAcidFatality;}
		set{
			m_inAcidFatality = value;
		}
		
	}
	public void AfterTeleportation()
	{
		m_isTeleportation = false;
	}
	
	/// <summary>
	/// Freezes (true) or releases (false) the alive parts; a frozen part also loses its speed, so it
	/// stays where it was put until released.
	/// </summary>
	public void SetRagdollKinematic(bool _val)
	{
		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
		{
			m_arrNotDeadPartOfRagdoll[i].rigidbody.isKinematic = _val;
			if(_val)
			{
				m_arrNotDeadPartOfRagdoll[i].rigidbody.velocity = Vector2.zero;
				m_arrNotDeadPartOfRagdoll[i].rigidbody.angularVelocity = 0;
			}
		}
	}

	/// <summary>
	/// Touches alive parts only, and skips any without a HingeJoint2D.
	/// </summary>
	public void JointLimitsOn(bool _val)
	{
		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
		{	if(m_arrNotDeadPartOfRagdoll[i].GetComponent<HingeJoint2D>())
			{
				m_arrNotDeadPartOfRagdoll[i].GetComponent<HingeJoint2D>().useLimits = _val;
			}
		}
	}
	
	/// <summary>
	/// Spreads a hit from the struck part over its neighbours by calling itself. It returns how
	/// much the summed part damage actually grew, including every nested call. Each limb or head
	/// hit first sends 15% to the torso with dontSpreadBodyDamage set, which stops the torso from
	/// passing that share back out. During a fatality it returns 0 before touching any timer; an
	/// unknown partType matches no case, so nothing is dealt but the timers still reset.
	/// </summary>
	public float DealDamage(int partType, float damage, int weaponType, Vector2 impulse, bool dontSpreadBodyDamage = false, GameObject weap = null)
	{
		if(m_inFatality)
			return 0.0f;
				
		m_noDamageTime = 0.0f;
		m_timeSinceLastDamage = 0.0f;

		RagdollPart part = GetPartByType(partType);
		float dealt = 0.0f;
		float bodyAmount = 0.0f;

		// Taken before any nested call, so the returned difference covers damage from the whole
		// recursion.
		float healthBeforeDamage = GetTotalHealth();
		float damageBefore = GetTotalDamage();

		switch (partType) {
		// Head: 100 damage sends 15 to the torso (5 to each segment) and 85 to the head.
		case(RagdollPart.TYPE_HEAD):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage (RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage (dealt, weaponType, impulse, weap);
			break;
		case(RagdollPart.TYPE_BODY0):
		case(RagdollPart.TYPE_BODY1):
		case(RagdollPart.TYPE_BODY2):
			// Counts the alive roots that can absorb torso damage: both upper arms, both upper
			// legs and the head.
			int count = 0;
			if (!m_armL0.isDead) {
				count++;
			}
			if (!m_armR0.isDead) {
				count++;
			}
			if (!m_legL0.isDead) {
				count++;
			}
			if (!m_legR0.isDead) {
				count++;
			}
			if (!m_head.isDead) {
				count++;
			}
			
			dealt = damage;
			float remainder = 0.0f;
			// When spreading, 33% stays in the torso and the rest is shared equally by the alive
			// roots; with no root alive, or when called from a limb with dontSpreadBodyDamage, the
			// torso keeps all of it.
			if(count > 0 && !dontSpreadBodyDamage) {
				remainder = dealt * 0.33f;
			} else if(count == 0 || dontSpreadBodyDamage) {
				remainder = dealt;
			}

			dealt -= remainder;

			// In both branches the torso share is split evenly over body0, body1 and body2.
			if(dontSpreadBodyDamage) {
				m_body0.TakeDamage(remainder/3, weaponType, impulse, weap);
				m_body1.TakeDamage(remainder/3, weaponType, impulse, weap);
				m_body2.TakeDamage(remainder/3, weaponType, impulse, weap);
			} else {
				m_body0.TakeDamage(remainder/3, weaponType, impulse, weap);
				m_body1.TakeDamage(remainder/3, weaponType, impulse, weap);
				m_body2.TakeDamage(remainder/3, weaponType, impulse, weap);
			}
			
			// Example: 90 damage with all five roots alive leaves 29.7 in the torso (9.9 per
			// segment) and passes 60.3 / 5 = 12.06 to each root. Each call is guarded by the same
			// alive check used for count, so count is at least 1 whenever one is made.
			if (!dontSpreadBodyDamage) {
				if (!m_armL0.isDead) {
					DealDamage (RagdollPart.TYPE_LHAND0, dealt / count, weaponType, impulse, false, weap);
				}
				if (!m_armR0.isDead) {
					DealDamage (RagdollPart.TYPE_RHAND0, dealt / count, weaponType, impulse, false, weap);
				}
				if (!m_legL0.isDead) {
					DealDamage (RagdollPart.TYPE_LLEG0, dealt / count, weaponType, impulse, false, weap);
				}
				if (!m_legR0.isDead) {
					DealDamage (RagdollPart.TYPE_RLEG0, dealt / count, weaponType, impulse, false, weap);
				}
				if (!m_head.isDead) {
					DealDamage (RagdollPart.TYPE_HEAD, dealt / count, weaponType, impulse, false, weap);
				}
			}

			
			break;
		// Upper leg: after the 15% torso share, half stays here and half goes to the lower leg
		// through its own DealDamage; if the lower leg is dead, that half lands here too. For 100
		// damage that is 15 to the torso, 42.5 here and 42.5 passed on.
		case(RagdollPart.TYPE_LLEG0):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt/2, weaponType, impulse, weap);
			dealt -= dealt/2;
			// The dealt > 0 test stops the 0-damage call coming back from the lower leg from
			// bouncing between the two segments again.
			if(!m_legL1.isDead && dealt > 0)
			{
				DealDamage(RagdollPart.TYPE_LLEG1, dealt, weaponType, impulse, false, weap);
				dealt = 0.0f;
			}
			part.TakeDamage(dealt, weaponType, impulse, weap);
			break;
		// Lower leg: keeps everything after the torso share, then calls the upper leg with 0
		// damage, which deals only zeros and does not recurse back. From the 42.5 above, 6.375
		// goes to the torso and 36.125 to the lower leg.
		case(RagdollPart.TYPE_LLEG1):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt, weaponType, impulse, weap);
			DealDamage(RagdollPart.TYPE_LLEG0, 0, weaponType, impulse, false, weap);
			break;
		case(RagdollPart.TYPE_RLEG0):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt/2, weaponType, impulse, weap);
			dealt -= dealt/2;
			if(!m_legR1.isDead && dealt > 0)
			{
				DealDamage(RagdollPart.TYPE_RLEG1, dealt, weaponType, impulse, false, weap);
				dealt = 0.0f;
			}

			part.TakeDamage(dealt, weaponType, impulse, weap);
			break;
		case(RagdollPart.TYPE_RLEG1):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt, weaponType, impulse, weap);
			DealDamage(RagdollPart.TYPE_RLEG0, 0, weaponType, impulse, false, weap);
			break;
		case(RagdollPart.TYPE_LHAND0):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt/2, weaponType, impulse, weap);
			// dealt /= 2 leaves the same amount as dealt -= dealt/2 in the leg cases, so arms
			// split the same way as legs.
			dealt /= 2;
			if(!m_armL1.isDead && dealt > 0)
			{
				DealDamage(RagdollPart.TYPE_LHAND1, dealt, weaponType, impulse, false, weap);
				dealt = 0.0f;
			}
			part.TakeDamage(dealt, weaponType, impulse, weap);
			break;
		case(RagdollPart.TYPE_LHAND1):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt, weaponType, impulse, weap);
			DealDamage(RagdollPart.TYPE_LHAND0, 0, weaponType, impulse, false, weap);
			break;
		case(RagdollPart.TYPE_RHAND0):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt/2, weaponType, impulse, weap);
			dealt /= 2;
			if(!m_armR1.isDead && dealt > 0)
			{
				DealDamage(RagdollPart.TYPE_RHAND1, dealt, weaponType, impulse, false, weap);
				dealt = 0.0f;
			}
			part.TakeDamage(dealt, weaponType, impulse, weap);
			break;
		case(RagdollPart.TYPE_RHAND1):
			bodyAmount = damage * SOME_BODY_DAMAGE_MUL;
			DealDamage(RagdollPart.TYPE_BODY0, bodyAmount, weaponType, impulse, true, weap);
			dealt = damage - bodyAmount;
			part.TakeDamage(dealt, weaponType, impulse, weap);
			DealDamage(RagdollPart.TYPE_RHAND0, 0, weaponType, impulse, false, weap);
			break;
		}

		// Achievement102 receives total damage as a share of total max health; nested calls report
		// too, each with the total at its own point.
		float totalDamage = GetTotalDamage();
		Achievement102.Progress(totalDamage/healthBeforeDamage);

		return totalDamage - damageBefore;
	}
	
	/// <summary>
	/// Returns null for a type with no case.
	/// </summary>
	public RagdollPart GetPartByType( int partType ) {

			switch (partType) {
			case(RagdollPart.TYPE_HEAD):
				return m_head;
			case(RagdollPart.TYPE_BODY0):
				return m_body0;
			case(RagdollPart.TYPE_BODY1):
				return m_body1;
			case(RagdollPart.TYPE_BODY2):
				return m_body2;
			case(RagdollPart.TYPE_LLEG0):
				return m_legL0;
			case(RagdollPart.TYPE_LLEG1):
				return m_legL1;
			case(RagdollPart.TYPE_RLEG0):
				return m_legR0;
			case(RagdollPart.TYPE_RLEG1):
				return m_legR1;
			case(RagdollPart.TYPE_LHAND0):
				return m_armL0;
			case(RagdollPart.TYPE_LHAND1):
				return m_armL1;
			case(RagdollPart.TYPE_RHAND0):
				return m_armR0;
			case(RagdollPart.TYPE_RHAND1):
				return m_armR1;
			}


		return null;
	}

	/// <summary>
	/// Sums max health over all parts, dead ones too, and caches the integer result. The cache is
	/// keyed only on the part count, so it is recomputed only when that count changes.
	/// </summary>
	public int GetTotalHealth()
	{
		int currentCount = m_arrPartOfRagdoll.Count;

		if(currentCount == _countRagdollPart)
		{
			return _totalHealthCashed;
		}

		_countRagdollPart = currentCount;

		float total = 0.0f;
		for(int i=0;i<currentCount;i++)
		{
			total += m_arrPartOfRagdoll[i].GetMaxHealth();
		}

		// The cast truncates; with the values set in InitHealth the sum is already whole.
		_totalHealthCashed = (int)total;

		return _totalHealthCashed;
	}
	
	/// <summary>
	/// These getters read current or max health straight from the part fields set in Init; the
	/// body, left-hand and right-hand totals add their segments together.
	/// </summary>
	public float GetBodyMaxHealth()
	{
		return m_body0.GetMaxHealth() + m_body1.GetMaxHealth() + m_body2.GetMaxHealth();
	}
	
	public float GetCurrBodyHealth()
	{
		return m_body0.GetCurrHealth() + m_body1.GetCurrHealth() + m_body2.GetCurrHealth();
	}
	
	public float GetHeadMaxHealth()
	{
		return m_head.GetMaxHealth();
	}
	
	public float GetCurrHeadHealth()
	{
		return m_head.GetCurrHealth();
	}
	
	public float GetLHandMaxHealth()
	{
		return m_armL0.GetMaxHealth() + m_armL1.GetMaxHealth();
	}
	
	public float GetCurrLHandHealth()
	{
		return m_armL0.GetCurrHealth() + m_armL1.GetCurrHealth();
	}
	
	public float GetLLeg0MaxHealth()
	{
		return m_legL0.GetMaxHealth();
	}
	
	public float GetLLeg1MaxHealth()
	{
		return m_legL1.GetMaxHealth();
	}
	
	public float GetCurrLLeg0Health()
	{
		return m_legL0.GetCurrHealth();
	}
	
	public float GetCurrLLeg1Health()
	{
		return m_legL1.GetCurrHealth();
	}
	
	public float GetRHand0MaxHealth()
	{
		return m_armR0.GetMaxHealth();
	}
	
	public float GetRHand1MaxHealth()
	{
		return m_armR1.GetMaxHealth();
	}
	
	public float GetCurrRHandHealth()
	{
		return m_armR0.GetCurrHealth() + m_armR1.GetCurrHealth();
	}
	
	public float GetCurrRHand0Health()
	{
		return m_armR0.GetCurrHealth();
	}
	
	public float GetCurrRHand1Health()
	{
		return m_armR1.GetCurrHealth();
	}
	
	public float GetLHand0MaxHealth()
	{
		return m_armL0.GetMaxHealth();
	}
	
	public float GetLHand1MaxHealth()
	{
		return m_armL1.GetMaxHealth();
	}
	
	public float GetCurrLHand0Health()
	{
		return m_armL0.GetCurrHealth();
	}
	
	public float GetCurrLHand1Health()
	{
		return m_armL1.GetCurrHealth();
	}
	
	public float GetRLeg0MaxHealth()
	{
		return m_legR0.GetMaxHealth();
	}
	
	public float GetRLeg1MaxHealth()
	{
		return m_legR1.GetMaxHealth();
	}
	
	public float GetCurrRLeg0Health()
	{
		return m_legR0.GetCurrHealth();
	}
	
	public float GetCurrRLeg1Health()
	{
		return m_legR1.GetCurrHealth();
	}
	/// <summary>
	/// Sums damage over all parts, torn-off ones included, so damage dealt to a lost limb still
	/// counts toward the total and the sandbox achievements.
	/// </summary>
	public float GetTotalDamage()
	{
		float result = 0;
		int count = m_arrPartOfRagdoll.Count;

		for(int i = 0; i<count; i++)
			result += m_arrPartOfRagdoll[i].GetDamage();

		return result;
	}

	/// <summary>
	/// Moves every alive part by the same offset, _pos minus body0's position, so body0 lands on
	/// _pos and the pose is kept. Example: body0 at (2,0), arm at (3,1), _pos (0,0): the arm goes
	/// to (1,1).
	/// </summary>
	public void SetPosition(Vector2 _pos)
	{
		Vector2 pos;
		pos = new Vector2 ();

		for (int i = 0; i < m_arrNotDeadPartOfRagdoll.Count; i++) {
			pos = (Vector2)(m_body0.GetPosition() - m_arrNotDeadPartOfRagdoll[i].GetPosition());
			m_arrNotDeadPartOfRagdoll[i].rigidbody.MovePosition(_pos - pos);
		}
	}
	public bool isOnRocket{
		get{return m_isOnRocket;}
		set{
			m_isOnRocket = value;
		}
	}
	public bool isInDeathRay{
		get{return m_isInDethRay;}
		set{
			m_isInDethRay = value;
		}
	}
	public bool isOnStake{
		get{return m_isOnStake;}
		set{
			m_isOnStake = value;
		}
	}
	/// <summary>
	/// Counted: each true adds a hook and each false removes one, and the flag clears only when the
	/// last hook is released. Two hooks followed by one false leaves it true; a false with no hooks
	/// is ignored.
	/// </summary>
	public bool isOnHook{
		get{return m_isOnHook;}
		set{
			if(value == true) {
				m_isOnHook = value;
				m_countHook++;
			} else if(m_countHook > 0) {
				m_countHook--;
				if(m_countHook == 0) {
					m_isOnHook = value;
				}
			}
		}
	}
	public GameObject rocket{
		get{return m_rocket;}
		set{
			m_rocket = value;
		}
	}
	public GameObject deathRay{
		get{return m_deathRay;}
		set{
			m_deathRay = value;
		}
	}
	/// <summary>
	/// The three parts kept at the kill are stopped, with high linear drag left on to hold them in
	/// place. Unfreez sets drag back to 0 on all parts.
	/// </summary>
	public void Stop()
	{
		for(int i = 0; i<m_fireFatalityBurnList.Count; i++)
		{
			m_fireFatalityBurnList[i].rigidbody.velocity = new Vector2 (0, 0);
			m_fireFatalityBurnList[i].rigidbody.angularVelocity = 0;
			m_fireFatalityBurnList[i].rigidbody.angularDrag = 0;
			m_fireFatalityBurnList[i].rigidbody.drag = 20;
		}
	}
	
	public void Unfreez()
	{
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
		{
			m_arrPartOfRagdoll[i].rigidbody.drag = 0;
		}
	}
	
	/// <summary>
	/// Like Unfreez, but also calls UnfreezPos on every part, dead ones included.
	/// </summary>
	public void UnfreezForFireFatality()
	{
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
		{
			m_arrPartOfRagdoll[i].rigidbody.drag = 0.0f;
			m_arrPartOfRagdoll[i].UnfreezPos();
		}
	}
	
	/// <summary>
	/// The decal, which covers every part together with its dead flag, is limited to one per 0.4 s;
	/// the shock itself restarts on all alive parts at each call.
	/// </summary>
	public void StartShock(float initTime)
	{
		if(_lastTimeoutElectrickShock > TIMEOT_ELECTRICK_DECALE)
		{
			m_decalManager.SpawnRagdollShockDecal(
				m_head.cachedTransform.position,
				m_head.cachedTransform.rotation,
				m_head.isDead,
				
				m_body0.cachedTransform.position,
				m_body0.cachedTransform.rotation,
				m_body0.isDead,
				
				m_armL0.cachedTransform.position,
				m_armL0.cachedTransform.rotation,
				m_armL0.isDead,
				
				m_armL1.cachedTransform.position,
				m_armL1.cachedTransform.rotation,
				m_armL1.isDead,
				
				m_armR0.cachedTransform.position,
				m_armR0.cachedTransform.rotation,
				m_armR0.isDead,
				
				m_armR1.cachedTransform.position,
				m_armR1.cachedTransform.rotation,
				m_armR1.isDead,
				
				m_legL0.cachedTransform.position,
				m_legL0.cachedTransform.rotation,
				m_legL0.isDead,
				
				m_legL1.cachedTransform.position,
				m_legL1.cachedTransform.rotation,
				m_legL1.isDead,
				
				m_legR0.cachedTransform.position,
				m_legR0.cachedTransform.rotation,
				m_legR0.isDead,
				
				m_legR1.cachedTransform.position,
				m_legR1.cachedTransform.rotation,
				m_legR1.isDead);

			_lastTimeoutElectrickShock = 0;
		}

		m_inShock = true;
		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
		{
			m_arrNotDeadPartOfRagdoll[i].StartShock(initTime);			
		}
	}
	
	/// <summary>
	/// Unlike StartShock, this reaches dead parts too and spawns no decal.
	/// </summary>
	public void AllPartsStartShock(float time)
	{
		m_inShock = true;
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
		{
			m_arrPartOfRagdoll[i].StartShock(time);			
		}
	}
	

	/// <summary>
	/// Only clears the flag; the parts' own shock state is not touched here.
	/// </summary>
	public void StopShock()
	{
		m_inShock = false;
	}
	
	public Vector3 GetPos()
	{
		return m_body0.transform.position;
	}
	
	/// <summary>
	/// Burns only the parts saved by TurnOnFatality, so it does nothing until a fatality has filled
	/// that list.
	/// </summary>
	public void StartBurn()
	{

		for(int i = 0; i<m_fireFatalityBurnList.Count; i++)
		{
			m_fireFatalityBurnList[i].StartBurn(0.0f);
		}
	}
	
	/// <summary>
	/// Deactivates the three torso segments and all their descendants, which include the number
	/// that SetId updates under body0.
	/// </summary>
	public void HideBody()
	{
		SetActiveRecursively(m_body0.gameObject, false);
		SetActiveRecursively(m_body1.gameObject, false);
		SetActiveRecursively(m_body2.gameObject, false);
	}
	
	/// <summary>
	/// Sets the object first, then walks its child transforms depth first.
	/// </summary>
	public static void SetActiveRecursively(GameObject obj, bool active) 
	{
		obj.SetActive(active);
		foreach (Transform childTransform in obj.transform) 
		{
			
			SetActiveRecursively(childTransform.gameObject, active);
		}
		
	}
	
	/// <summary>
	/// Releases the four parts frozen in Init and moves the whole hierarchy to the ragdoll layer.
	/// It also restarts both idle timers while arming the round end, so the round can end only 2 s
	/// after the ragdoll settles.
	/// </summary>
	public void Drop()
	{
		m_body0.UnfreezPos();
		m_head.UnfreezPos();
		m_armL0.UnfreezPos();
		m_armR0.UnfreezPos ();

		BaseWeapon.SetLayerRecursively(this.gameObject, "ragdoll");

		m_timeSinceLastDamage = 0.0f;
		m_timeSincePosChanged = 0.0f;
		m_roundEnded = false;
	}
	/// <summary>
	/// Detaches a child named mine(Clone) from each part so it is not destroyed along with the
	/// ragdoll; parts already destroyed compare equal to null and are skipped. Only the first such
	/// direct child per part is found.
	/// </summary>
	void OnDestroy()
	{
		for(int i=0;i<m_arrPartOfRagdoll.Count;i++)
		{
			if(m_arrPartOfRagdoll[i] != null)
			{
				Transform mine = m_arrPartOfRagdoll[i].cachedTransform.FindChild("mine(Clone)");
				
				
				if(mine != null)
				{
					mine.parent = null;
				}
			}
		}

	}
	/// <summary>
	/// Expects a child path body/body0/number carrying a RagdollNumber component.
	/// </summary>
	public void SetId(int i)
	{		
		RagdollNumber rn = gameObject.transform.Find("body").Find("body0").Find("number").GetComponent<RagdollNumber>();

		rn.UpdateNumber(i);
	}

	/// <summary>
	/// Enter and exit calls are counted. The value is capped at the part count (12) and floored at
	/// 0, so unmatched calls cannot push it out of range.
	/// </summary>
	public void PartEnterWater()
	{
		m_partsInWater++;

		int maxParts = m_arrPartOfRagdoll.Count;

		if(m_partsInWater > maxParts)
		{
			m_partsInWater = maxParts;
		}
	}

	public void PartExitWater()
	{
		m_partsInWater--;

		if(m_partsInWater < 0)
		{
			m_partsInWater = 0;
		}
	}

	public int GetInWaterParts()
	{
		return m_partsInWater;
	}
	
	/// <summary>
	/// Each call plays the effect and starts the achievement, but gravity on all parts is zeroed
	/// only for the first source; every call needs a matching ReduceZeroG.
	/// </summary>
	public void ZeroG()
	{
		m_zeroGEffect.Play ();

		if(m_zeroG == 0)
		{
			for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
			{
				m_arrPartOfRagdoll[i].rigidbody.gravityScale = 0.0f;
			}
		}

		m_inZeroG = true;

		Achievement112.Start ();

		m_zeroG++;
	}
	
	/// <summary>
	/// Counted like hooks; Achievement59 progresses when a second gun grabs the ragdoll while the
	/// first still holds it.
	/// </summary>
	public void SetInGravityGun()
	{
		m_inGravityGun = true;

		m_inGravityGuns++;
		if(m_inGravityGuns == 2) Achievement59.Progress();
		
		Achievement57.Start();
	}
	
	/// <summary>
	/// The flag and both achievements clear only when the last gun lets go.
	/// </summary>
	public void OutGravityGun()
	{
		m_inGravityGuns--;
		
		if(m_inGravityGuns == 0)
		{
			m_inGravityGuns = 0;

			m_inGravityGun = false;

			Achievement58.Stop();
			Achievement57.Stop();
		}
	}

	/// <summary>
	/// wasOn is read before the decrement, so a call made at 0 does not stop Achievement111.
	/// </summary>
	public void ReduceZeroG()
	{
		bool wasOn = m_zeroG > 0;
		m_zeroG--;

		if(m_zeroG <= 0)
		{
			m_zeroG = 0;
			m_inZeroG = false;

			Achievement112.Stop();
		}

		if(m_zeroG == 0)
		{
			// m_inZeroG has just been cleared, so this only checks the gravity gun: while a gun
			// holds the ragdoll, the parts keep zero gravity.
			if(!GetInGravityGun() && !GetInZeroG())
			{
				for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
				{
					m_arrPartOfRagdoll[i].rigidbody.gravityScale = 1.0f;
				}
			}

			// Dead parts get normal gravity and no drag even while a gravity gun holds the rest.
			for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
			{
				if(m_arrPartOfRagdoll[i].isDead)
				{
					m_arrPartOfRagdoll[i].rigidbody.gravityScale = 1.0f;
					m_arrPartOfRagdoll[i].rigidbody.drag = 0.0f;
				}
			}

			m_zeroGEffect.Stop ();

			if(wasOn) Achievement111.Stop();
		}
	}

	/// <summary>
	/// Adds to the batch that Update sends to DamagesManager.
	/// </summary>
	public void IncDamageOnThisUpdate(float val)
	{
		m_damageOnThisUpdate += val;
	}

	/// <summary>
	/// Blocks any further DealDamage. Only when exactly three parts are still attached are they
	/// saved for Stop and StartBurn and the fatality created from the first of them. The alive list
	/// is cleared either way, so loops over it do nothing afterwards and IsKilled returns false.
	/// </summary>
	public void TurnOnFatality(int weaponType, GameObject weap)
	{
		m_inFatality = true;

		if(m_arrNotDeadPartOfRagdoll.Count == 3)
		{
			m_fireFatalityBurnList.Add(m_arrNotDeadPartOfRagdoll[0]);
			m_fireFatalityBurnList.Add(m_arrNotDeadPartOfRagdoll[1]);
			m_fireFatalityBurnList.Add(m_arrNotDeadPartOfRagdoll[2]);
			
			m_fatalityManager.Create(weaponType, m_arrNotDeadPartOfRagdoll[0], weap);
		}

		m_arrNotDeadPartOfRagdoll.Clear ();
	}

	/// <summary>
	/// Killed means exactly three parts are still attached; once TurnOnFatality clears the list
	/// this returns false.
	/// </summary>
	public bool IsKilled()
	{
		if(m_arrNotDeadPartOfRagdoll.Count == 3)
			return true;

		return false;
	}

	/// <summary>
	/// Pushes each torso segment with its own random horizontal impulse, x in -1..1 and y 0.
	/// </summary>
	public void ShadeForBuletality()
	{
		var r = new Vector2 (Random.Range (-1f, 1f), 0);
		
		var r2 = new Vector2 (Random.Range (-1f, 1f), 0);
		
		var r3 = new Vector2 (Random.Range (-1f, 1f), 0);
		
		m_body0.SetImpuls (r);
		
		m_body1.SetImpuls (r2);
		
		m_body2.SetImpuls (r3);

	}

	public void UnfreezAllPartsPos()
	{
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
		{
			m_arrPartOfRagdoll[i].UnfreezPos();
		}
	}

	/// <summary>
	/// Calls DestroyJoint on all parts, dead ones included.
	/// </summary>
	public void BreakApart()
	{
		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
		{
			m_arrPartOfRagdoll[i].DestroyJoint();
		}
	}

	public void SetOnSpikes(bool flag)
	{
		m_isOnSpikes = flag;
	}
	
	public bool IsOnSpikes()
	{
		return m_isOnSpikes;
	}

	public bool inFatality
	{
		get{
			return m_inFatality;
		}
	}

	public void SetInBlackhole(bool flag)
	{
		m_inBlackhole = flag;
	}
	public bool IsInBlackhole()
	{
		return m_inBlackhole;
	}

	/// <summary>
	/// Checks body0 only, whereas IsOnFire checks every alive part.
	/// </summary>
	public bool IsBurning()
	{
		return m_body0.IsInBurn();
	}

	/// <summary>
	/// Calls TakeDamage directly, so this skips DealDamage's spreading, its fatality check and its
	/// timer resets.
	/// </summary>
	public void AllAlivePartsTakeDamage(float dmg, int weaponType, Vector2 impulse, GameObject weap)
	{
		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
		{
			m_arrNotDeadPartOfRagdoll[i].TakeDamage(dmg, weaponType, impulse, weap);			
		}
	}

	/// <summary>
	/// Freezes alive parts only, and starts Achievement113 on every call.
	/// </summary>
	public void FreezAllParts(float time)
	{

		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
		{
			m_arrNotDeadPartOfRagdoll[i].StartFreez(time);
			
		}

		Achievement113.Start();
	}

	public bool GetInZeroG()
	{
		return m_inZeroG;
	}

	public bool GetInGravityGun()
	{
		return m_inGravityGun;
	}

	public bool IsInWater()
	{
		if(m_partsInWater > 0)
		{
			return true;
		}

		return false;
	}

	public bool IsOnFire()
	{
		for(int i = 0, count = m_arrNotDeadPartOfRagdoll.Count; i < count; i++)
		{
			if(m_arrNotDeadPartOfRagdoll[i].IsInBurn())
			{
				return true;
			}
		}

		return false;
	}

	public bool IsFrozen()
	{
		for(int i = 0, count = m_arrNotDeadPartOfRagdoll.Count; i < count; i++)
		{
			if(m_arrNotDeadPartOfRagdoll[i].IsFrozen())
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Share of all parts in poison, dead ones included: three poisoned parts give 3 / 12 = 0.25.
	/// </summary>
	public float GetPoisonPrc()
	{
		int poisenParts = 0;
		int count = m_arrPartOfRagdoll.Count;

		for(int i = 0; i<count; i++)
		{
			if(m_arrPartOfRagdoll[i].IsInPoison())
			{
				poisenParts++;
			}
		}

		return (float)poisenParts / (float)count;
	}

	/// <summary>
	/// Starts acid on alive parts strictly closer than radius to pos; the distance is taken in 3D,
	/// so a z difference counts too.
	/// </summary>
	public void PutOnPoison(Vector3 pos, float radius)
	{
		float dist;
		
		int count = m_arrNotDeadPartOfRagdoll.Count;
		
		for(int i = 0; i < count; i++)
		{
			dist = Vector3.Distance(pos, m_arrNotDeadPartOfRagdoll[i].GetPosition());
			
			if( dist < radius )
			{
				m_arrNotDeadPartOfRagdoll[i].StartAcid(0.0f);
			}
		}
	}

	public void PlaySoundHitOfWall(bool isFrozen, float volumeJump)
	{
		WeaponSound.PlayRagdollHit(_audioSource, isFrozen, volumeJump);
	}

	public void CreateIceSpark(Vector3 pos)
	{
		Instantiate(m_iceSparksPrefab, pos, new Quaternion());
	}

	public void PlayAcidSound()
	{
		WeaponSound.PlayAcidHit(_audioSource, 1.0f);
	}

	/// <summary>
	/// Number of parts reporting fire; the idle fire sound starts with the first and stops when the
	/// count falls back to 0.
	/// </summary>
	private bool _playFireIdleNow = false;
	private int _countFireingParts = 0;

	public void PlayFireIdle()
	{
		_countFireingParts++;

		if(!_playFireIdleNow)
		{
			_playFireIdleNow = true;

			SoundManager.PlayRagdollIdleFire(true, _countFireingParts);
		}
	}

	public void StopFireIdle()
	{
		_countFireingParts--;

		if(_countFireingParts < 0)
		{
			_countFireingParts = 0;
		}

		if(_countFireingParts == 0 && _playFireIdleNow)
		{
			_playFireIdleNow = false;

			SoundManager.PlayRagdollIdleFire(false, _countFireingParts);
		}
	}

	/// <summary>
	/// Places every alive part's rigidbody at the world origin and clears its linear velocity, so
	/// all parts start from one point; angular velocity is left as it is.
	/// </summary>
	public void TeleportToCenter()
	{
		for(int i = 0; i<m_arrNotDeadPartOfRagdoll.Count; i++)
		{
			m_arrNotDeadPartOfRagdoll[i].rigidbody.position = Vector2.zero;
			m_arrNotDeadPartOfRagdoll[i].rigidbody.velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// True only when every part is dead; the loop stops at the first living part.
	/// </summary>
	public bool isDead()
	{
		bool dead = true;

		for(int i = 0; i<m_arrPartOfRagdoll.Count; i++)
		{
			if(m_arrPartOfRagdoll[i].isDead == false)
			{
				dead = false;
				break;
			}
		}

		return dead;
	}
}
