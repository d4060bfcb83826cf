/*
 * Simulates one limb or torso segment of the ragdoll. It holds the segment's health, turns bullet
 * and wall collisions into damage, and runs four timed status effects from FixedUpdate: burn,
 * freeze, acid and shock. Collision hits and effect ticks go to the owning Ragdoll's DealDamage
 * with this part's type id. TakeDamage is where health actually falls, death is decided, wound
 * animations and achievements advance, and a weapon's follow-up effect starts. Each effect has a
 * count-up timer that its Start method lowers and FixedUpdate advances until a fixed maximum ends
 * it. Start resolves the references the other methods use, so it must run before they are called.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollPart : CachedTransform
{
    /// <summary>
    /// Starting health. Start and Init copy it into m_maxHealth and m_realHealth, and TakeDamage
    /// writes the clamped current health back here.
    /// </summary>
    public float m_health = 100f;
    /// <summary>
    /// Read once in Start to fill m_connectedPart and then set to null, so code running after Start
    /// must use connectedPart instead.
    /// </summary>
    public List<GameObject> m_arrConnectedPart = new List<GameObject>(); // for inspector
    public List<Sprite> m_arrDamegedBullet = new List<Sprite>();

    private BaseGUI m_baseGUI;

    // damage effect
    private ParticleSystem m_fire;
    private ParticleSystem m_fire2;
    private ParticleSystem m_lightening;
    private ParticleSystem m_blood;
    private ParticleSystem m_iceSparkle;
    private ParticleSystem m_poisonPart;
    private HingeJoint2D m_joint;
  
    /// <summary>
    /// One of the T_ constants, set only by Init; the default 0 matches none of them.
    /// </summary>
    private int m_type; // part type
    private bool m_isDead = false; // now dead
    private float m_maxHealth;
    /// <summary>
    /// TakeDamage lowers this first, clamps it, and only then copies it to m_health; GetCurrHealth
    /// returns it.
    /// </summary>
    private float m_realHealth; // health before impulse operation

    // bullets and blades wounds
    private float m_bulletsDamage;
    /// <summary>
    /// The bullet and blade wound levels run 0 to 2 and only ever rise. They are driven by the
    /// running damage totals against 5% and 20% of max health.
    /// </summary>
    private int m_bulletsLevel;
    private float m_bladesDamage;
    private int m_bladesLevel;

    /// <summary>
    /// Rigidbody position sampled in FixedUpdate; GetPosition returns this snapshot rather than the
    /// live position.
    /// </summary>
    private Vector2 m_position = Vector2.zero;

    private Transform m_transform; // cache Transform
    private Rigidbody2D m_rigidbody; // cache Rigidbody
    private Animator m_animator;

    private Animator m_bulletsAnim;
    private Animator m_bladesAnim;

    private SpriteRenderer m_burnSprite;
    private SpriteRenderer m_freezSprite;
    private SpriteRenderer m_acidSprite;
    /// <summary>
    /// Alpha of the fire overlay. It rises while burning and falls afterwards, but never below
    /// m_minBurn, so each burn leaves a lasting scorch.
    /// </summary>
    private float m_burnSpriteAlpha = 0f;

    private Ragdoll m_ragdoll;

    private GUIManager m_guiManager;
    private DamagesManager m_damagesManager;

    /// <summary>
    /// The per-effect timers count up toward their MAX_*_TIME constants, and the Start methods keep
    /// only a smaller start value. A smaller value therefore means a longer effect.
    /// </summary>
    private float m_acidTime = 3.0f;
    private float m_freezTime = 5.0f;
    /// <summary>
    /// Ceiling for m_minBurn. Each new burn adds 0.05, so after seven burns the scorch floor stays
    /// at 0.35.
    /// </summary>
    private float MAX_MIN_BURN = 0.35f;
    private float m_burnTime = 3.0f;
    private float m_shockTime = 3.0f;

    /// <summary>
    /// Part type ids passed to Init and to the ragdoll's DealDamage; numbering starts at 1.
    /// </summary>
    public const int T_HEAD = 1;
    public const int T_ARM_L_0 = 2;
    public const int T_ARM_L_1 = 3;
    public const int T_ARM_R_0 = 4;
    public const int T_ARM_R_1 = 5;
    public const int T_BODY_0 = 6;
    public const int T_BODY_1 = 7;
    public const int T_BODY_2 = 8;
    public const int T_LEG_L_0 = 9;
    public const int T_LEG_L_1 = 10;
    public const int T_LEG_R_0 = 11;
    public const int T_LEG_R_1 = 12;

    // The same ids under the names DealDamage and GetPartByType use.
    public const int TYPE_HEAD = T_HEAD, TYPE_LHAND0 = T_ARM_L_0, TYPE_LHAND1 = T_ARM_L_1, TYPE_RHAND0 = T_ARM_R_0, TYPE_RHAND1 = T_ARM_R_1;
    public const int TYPE_BODY0 = T_BODY_0, TYPE_BODY1 = T_BODY_1, TYPE_BODY2 = T_BODY_2;
    public const int TYPE_LLEG0 = T_LEG_L_0, TYPE_LLEG1 = T_LEG_L_1, TYPE_RLEG0 = T_LEG_R_0, TYPE_RLEG1 = T_LEG_R_1;

    /// <summary>
    /// Aliases for two of the ids; BODY stands for the first body segment only.
    /// </summary>
    public static class PartType
    {
        public const int HEAD = T_HEAD;
        public const int BODY = T_BODY_0;
    }

    private float _oldAcidAlpha = -1f;
    /// <summary>
    /// Last alpha written to the ice overlay. The -1 start makes the first FixedUpdate always write
    /// the color.
    /// </summary>
    private float _oldFreezAlpha = -1f;

    // ACID
    private bool m_inAcid;
    private float m_acidDamageTime;            // current timer
    /// <summary>
    /// Acid hits for 1.5 every 0.3 s, so a full 3 s run lands up to about ten hits.
    /// </summary>
    private const float ACID_DAMAGE_DELAY = 0.3f; // delay for next damage
    private const float ACID_DAMAGE = 1.5f;

    // FREEZE
    private bool m_inFreez;
    /// <summary>
    /// Ice overlay alpha, kept in 0 to 1. It rises at 2 per second while frozen and falls at 2 per
    /// second afterwards, so it fades in or out over half a second.
    /// </summary>
    private float m_freezForce;
    private const float MIN_FREEZ_TIME = 0.1f;
    private const float MAX_FREEZ_TIME = 5f;
    private const float MAX_ACID_TIME = 3.0f;
    private float m_freezDamageTime;            // current timer
    private const float FREEZ_DAMAGE_DELAY = 0.8f;   // delay for next damage
    private const float FREEZ_DAMAGE = 1.2f;

    // BURN
    private float m_minBurn;
    private float m_burnDamageTime;            // current timer
    private const float MAX_BURN_TIME = 3.0f;
    private const float MIN_BURN_TIME = 0.3f;
    private const float BURN_DAMAGE_DELAY = 0.25f; // delay for next damage
    private const float BURN_DAMAGE = 1.5f;
    private bool m_inBurn;
    
    // SHOCK
    private float m_shockDamageTime;            // current timer
    private bool m_inShock;
    private const float MAX_SHOCK_TIME = 3.0f;
    private const float MIN_SHOCK_TIME = 1.0f;
    private const float SHOCK_DAMAGE = 1.0f;
    private const float SHOCK_DAMAGE_DELAY = 1.0f;

    private bool m_deathBloodStarted;

    private void Start()
    {
        // Init sets these too, but both copy the same m_health, so Init's value wins whichever of
        // the two runs first.
        m_realHealth = m_health;
        m_maxHealth = m_health;
        m_transform = gameObject.transform;
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();

        m_damagesManager = Game.instance.damagesManager;

        if( m_damagesManager == null ) {
            m_damagesManager = GameObject.Find("DamagesManager").GetComponent<DamagesManager>();
        }
        // The owning Ragdoll is found by the scene name "ragdoll", not through the hierarchy, so
        // every part binds to that one object.
        m_ragdoll = GameObject.Find("ragdoll").GetComponent<Ragdoll>();

        // Each entry should carry a RagdollPart; an entry without one adds a null to the list.
        for (int i = 0; i < m_arrConnectedPart.Count; ++i )
        {
            m_connectedPart.Add(m_arrConnectedPart[i].GetComponent<RagdollPart>());
        }
        m_arrConnectedPart = null;

        var t = transform;

        // The fire emitters are optional. When "fire" exists, "fire_2" must exist too, because the
        // burn methods check only m_fire before using m_fire2.
        if (t.Find("fire")) {
            m_fire = t.Find("fire").GetComponent<ParticleSystem>();
            m_fire2 = t.Find("fire_2").GetComponent<ParticleSystem>();
        }
        // The children from here on are required, because Find returns null for a missing one and
        // GetComponent then throws.
        m_iceSparkle = t.Find("ice_sparks").GetComponent<ParticleSystem>();
        // Emitters are stopped here so that they start only through the Start* effect methods.
        m_iceSparkle.Stop();
        m_poisonPart = t.Find("poison_part").GetComponent<ParticleSystem>();
        m_poisonPart.Stop();
        m_lightening = t.Find("lighting").GetComponent<ParticleSystem>();
        m_blood = t.Find("blood").GetComponent<ParticleSystem>();
        m_blood.Stop();

        m_animator = GetComponent<Animator>();

        m_bulletsAnim = t.Find("bullets").GetComponent<Animator>();
        m_bladesAnim = t.Find("blades").GetComponent<Animator>();

        m_burnSprite = t.Find("fire_img").GetComponent<SpriteRenderer>();
        // Writes the initial 0 alpha so the fire overlay starts hidden.
        SetBurnSpriteAlpha(m_burnSpriteAlpha);

        m_freezSprite = t.Find("ice").GetComponent<SpriteRenderer>();
        m_acidSprite = t.Find("poison").GetComponent<SpriteRenderer>();

        m_guiManager = Game.instance.guiManager;

        if (m_guiManager == null) {
            m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
        }

        m_baseGUI = m_guiManager.GetBaseGUI();

        // Both methods call into m_ragdoll, so it must be found above. StopBurn also sets
        // m_burnTime to 3 so that the first StartBurn can lower it.
        StopBurn();
        StopShock();

        m_joint = GetComponent<HingeJoint2D>();
        // The authored limits are saved so StopFreez can restore them after StartFreez pins the
        // angle.
        if( m_joint ) {
            m_jointLimits = m_joint.limits;
        }
    }

    // initialize part
    public void Init(float health, int type)
    {
        // Overwrites max and current health, clearing earlier damage, but leaves m_isDead and the
        // wound levels as they are.
        m_health = health;
        m_type = type;
        m_realHealth = m_health;
        m_maxHealth = m_health;
    }

    // start poison effect
    public void StartAcid(float initialAcidTime)
    {
        // Only the first call of a run starts the particles and reports achievement progress;
        // later calls only refresh the timer and the overlay.
        if (!m_inAcid)
        {
            if (m_poisonPart && m_poisonPart.isStopped)
                m_poisonPart.Play();

            m_inAcid = true;
            Achievement93.Progress(m_ragdoll.GetPoisonPrc());
        }

        // The timer counts up to MAX_ACID_TIME, so the smaller value wins. StartAcid(0) from
        // TakeDamage gives the full 3 s, and a larger value leaves a running timer unchanged.
        if (initialAcidTime < m_acidTime)
            m_acidTime = initialAcidTime;

        // The overlay goes fully opaque; FixedUpdate fades it at about 1 per second once acid
        // ends.
        m_acidSprite.color = new Color(1, 1, 1, 1);

        // Each refresh restarts the tick timer, so the next acid hit comes a full 0.3 s after the
        // latest call.
        m_acidDamageTime = 0f;
    }

    // stop poison effect
    void StopAcid()
    {
        if (m_poisonPart && !m_poisonPart.isStopped)
            m_poisonPart.Stop();

        m_inAcid = false;
    }

    // start freez effect
    public void StartFreez(float initialFreezTime)
    {
        // On the first call of a run, the hinge's min and max are both set to the current angle.
        // This holds the limb in its pose until StopFreez restores m_jointLimits.
        if ( !m_inFreez )
        {
            if( m_iceSparkle )
            {
                if (m_iceSparkle.isStopped || !m_inFreez)
                    m_iceSparkle.Play();
            }

            m_inFreez = true;

            if( m_joint )
            {
                var limits = new JointAngleLimits2D();
                limits.max = m_joint.jointAngle;
                limits.min = m_joint.jointAngle;
                m_joint.limits = limits;
            }
        }

        // Same count-up rule as acid: the smaller start time wins, and 0 gives the full 5 s.
        if (initialFreezTime < m_freezTime)
            m_freezTime = initialFreezTime;
    }

    // stop freez effect
    void StopFreez()
    {
        if( m_iceSparkle ) {
            if (!m_iceSparkle.isStopped)
                m_iceSparkle.Stop();
        }

        m_inFreez = false;

        // Achievement58 is started by an ice hit while in the gravity gun (see TakeDamage) and is
        // stopped whenever this part thaws.
        Achievement58.Stop();

        if( m_joint ) {
            m_joint.limits = m_jointLimits;
        }

        Achievement113.Stop();

        // m_freezTime is not reset, because FixedUpdate calls this only once it has passed
        // MAX_FREEZ_TIME. Any later StartFreez value is therefore smaller and is kept.
        m_freezDamageTime = 0;
    }

    // start burn effect
    public void StartBurn(float initialBurnTime)
    {
        if (!m_inBurn)
        {
            if (m_fire)
            {
                if (m_fire.isStopped || !m_inBurn)
                {
                    m_fire.Play();
                    m_fire2.Play();
                }
            }

            m_inBurn = true;

            // Each new burn run raises the lasting scorch floor by 0.05, up to the cap.
            m_minBurn += 0.05f;

            if (m_minBurn > MAX_MIN_BURN) {
                 m_minBurn = MAX_MIN_BURN;
            }

            // update body of ragdoll 
            m_ragdoll.PlayFireIdle();
        }

        // StopBurn leaves m_burnTime at 3. So StartBurn(2.7f) burns about 0.3 s, StartBurn(2.4f)
        // about 0.6 s, and StartBurn(0) the full 3 s.
        if (initialBurnTime < m_burnTime)
            m_burnTime = initialBurnTime;
    }

    // stop burn effect
    public void StopBurn()
    {
        if (m_fire && !m_fire.isStopped)
        {
            m_fire.Stop();
            m_fire2.Stop();
        }

        m_inBurn = false;
        // Resetting to 3 is what lets the next StartBurn value take effect, since only smaller
        // values are kept.
        m_burnTime = MAX_BURN_TIME;
        m_burnDamageTime = 0;

        m_ragdoll.StopFireIdle();
    }

    // start shock effect
    public void StartShock(float initTime)
    {
        // Without a "lighting" emitter the part never enters shock. A call during a shock skips
        // everything, so unlike the other effects it cannot lengthen a running shock.
        if ( m_lightening && !m_inShock)
        {
            if (m_lightening.isStopped) {
                m_lightening.Play();
            }

            m_inShock = true;

            // m_shockTime starts at 3 and is left past 3 after each shock. So StartShock(2.0f)
            // lasts about 1 s and StartShock(0) the full 3 s.
            if (initTime < m_shockTime)
                m_shockTime = initTime;

            m_animator.SetBool("in_shock", true);
        }
    }

    // stop shock effect
    public void StopShock()
    {
        if( m_lightening )
        {
            if (!m_lightening.isStopped) {
                m_lightening.Stop();
            }

            m_inShock = false;

            m_ragdoll.StopShock();

            m_animator.SetBool("in_shock", false);

            m_shockDamageTime = 0;
        }
    }

    // get max health param
    public float GetMaxHealth() {
        return m_maxHealth;
    }
    // get damaged health param
    public float GetDamage() {
        // Damage taken so far; with 100 max and 40 health it returns 60.
        return m_maxHealth - m_health;
    }

    public float GetCurrHealth() {
        // Equals m_health except while TakeDamage is between lowering it and copying it over.
        return m_realHealth;
    }

    /// <summary>
    /// Highest wound level reached, 0 to 3, mirrored into the "damage_level" animator integer.
    /// </summary>
    private int m_damageLvl;
    // return dame level
    private int UpdateDamageLevel()
    {
        // The health fraction picks the level. With 100 max, 99 health gives k = 0.99 and level 0,
        // 70 gives level 1, 50 gives level 2 and 20 gives level 3.
        var k = m_health / m_maxHealth;
        var lvl = 0;
        if (k < 0.99f) {
            lvl = 1;
        }
        if (k < 0.66f) {
            lvl = 2;
        }
        if (k < 0.33f) {
            lvl = 3;
        }

        // The stored level only rises, so more health never lowers the animation. The head's first
        // rise breaks the helmet once, guarded by m_helmetDroped.
        if (lvl > m_damageLvl) {
            if (m_type == T_HEAD && !m_helmetDroped) {
                m_helmetDroped = true;
                HelmetManager.instance.BreakHelmet();
            }

            m_damageLvl = lvl;

            m_animator.SetInteger("damage_level", m_damageLvl);
        }

        return lvl;
    }

    void FixedUpdate()
    {
        // Sampled here so that GetPosition, used in collision handling, reads the physics-step
        // position.
        m_position = m_rigidbody.position; // save position on FixedUpdate

        // update burn effect
        if (m_inBurn)
        {
            // Burning melts ice: frozen time advances at three times the normal rate here. A full
            // 5 s freeze then ends after about 1.7 s.
            if(m_inFreez) {
                m_freezTime += Time.deltaTime * 2;
            }

            // The overlay fades in over 5 s of burning and fades out at the same rate, stopping at
            // m_minBurn.
            m_burnSpriteAlpha += Time.deltaTime / 5f;

            m_burnTime += Time.deltaTime;
            m_burnDamageTime += Time.deltaTime;

            if (m_burnSpriteAlpha > 1f ) {
                m_burnSpriteAlpha = 1f;
            }

            // Subtracting the delay instead of zeroing keeps the leftover time, so ticks average
            // 0.25 s apart. A full 3 s burn deals about 12 ticks of 1.5.
            if (m_burnDamageTime > BURN_DAMAGE_DELAY)
            {
                m_burnDamageTime -= BURN_DAMAGE_DELAY;
                m_ragdoll.DealDamage(m_type, BURN_DAMAGE, (int)WEAPON.FIRE, new Vector2(0,1), false, null);
            }

            if (m_burnTime > MAX_BURN_TIME)
            {
                StopBurn();
            }
        }
        else
        {
            m_burnSpriteAlpha -= Time.deltaTime / 5f;
            if (m_burnSpriteAlpha < m_minBurn) {
                m_burnSpriteAlpha = m_minBurn;
            }
        }

        if (m_inFreez)
        {
            m_freezTime += Time.deltaTime;
            m_freezForce += Time.deltaTime * 2f;
            m_freezDamageTime += Time.deltaTime;

            if (m_freezDamageTime > FREEZ_DAMAGE_DELAY )
            {
                m_freezDamageTime -= FREEZ_DAMAGE_DELAY;
                m_ragdoll.DealDamage(m_type, FREEZ_DAMAGE, (int)WEAPON.ICE, new Vector2(0, 1), false, null);
            }

            if (m_freezTime > MAX_FREEZ_TIME)
            {
                StopFreez();
            }

            if (m_freezForce > 1)
            {
                m_freezForce = 1;
            }
        }
        else
        {
            m_freezForce -= Time.deltaTime * 2;
            if (m_freezForce < 0) {
               m_freezForce = 0;
            }
        }


        if (m_inAcid)
        {
            m_acidTime += Time.deltaTime;
            m_acidDamageTime += Time.deltaTime;

            // The stop check runs before the damage check, so a tick due on the last step of the
            // run still lands.
            if (m_acidTime > MAX_ACID_TIME )
            {
                StopAcid();
            }

            if (m_acidDamageTime > ACID_DAMAGE_DELAY)
            {
                m_acidDamageTime -= ACID_DAMAGE_DELAY;

                m_ragdoll.DealDamage(m_type, ACID_DAMAGE, (int)WEAPON.ACID, new Vector2(0, 1), false, null);
            }
        }
        else
        {
            // After acid ends, the overlay loses 1 alpha per second. The color is written only
            // while the result stays above 0.
            var k = m_acidSprite.color.a - Time.deltaTime;
            if( k > 0 ) {
                m_acidSprite.color = new Color(1, 1, 1, k);
            }
        }


        // Writes the color only when the alpha changed, so nothing is written once it settles at 0
        // or 1.
        if( _oldFreezAlpha != m_freezForce ) {
            _oldFreezAlpha = m_freezForce;
            m_freezSprite.color = new Color(1f, 1f, 1f, m_freezForce);
        }

        SetBurnSpriteAlpha(m_burnSpriteAlpha);


        if (m_inShock)
        {
            m_shockTime += Time.deltaTime;
            m_shockDamageTime += Time.deltaTime;

            // One damage point per second, so a full 3 s shock lands about three ticks.
            if (m_shockDamageTime > SHOCK_DAMAGE_DELAY)
            {
                m_shockDamageTime -= SHOCK_DAMAGE_DELAY;
                m_ragdoll.DealDamage(m_type, SHOCK_DAMAGE, (int)WEAPON.ELECTRIC, new Vector2(0, 1), false, null);
            }
            
            if (m_shockTime > MAX_SHOCK_TIME)
            {
                StopShock();
                m_ragdoll.StopShock();
            }
        }
    }

    public Vector3 GetPosition()
    {
        // Returns the last FixedUpdate sample, or the origin without a Rigidbody2D. Before the
        // first FixedUpdate the sample is still (0,0).
        if(m_rigidbody != null) {
            return m_position;
        }
        return new Vector3(0f, 0f, 0f);
    }

    public void SetImpuls(Vector2 _impuls)
    {
        // Impulse mode applies the vector as an instant change of momentum, so velocity changes by
        // the impulse divided by mass.
        m_rigidbody.AddForce(_impuls, ForceMode2D.Impulse);
    }

    public void ResetSpeed()
    {
        m_rigidbody.velocity = Vector2.zero;
    }

    public bool isDead { get { return m_isDead; } }
    public Rigidbody2D rigidbody { get { return m_rigidbody; } }

    /// <summary>
    /// Filled in Start from m_arrConnectedPart; it stays empty until Start runs.
    /// </summary>
    private List<RagdollPart> m_connectedPart = new List<RagdollPart>();
    public List<RagdollPart> connectedPart { get { return m_connectedPart; } }

    /// <summary>
    /// Set the first time the head's wound level rises, so the helmet breaks only once.
    /// </summary>
    private bool m_helmetDroped;

    private void OnCollisionEnter2D(Collision2D _collision)
    {
        // Only saw and wall hits set this, and it triggers the hit sound below; the bullet case
        // never sets it.
        var dealedDamage = false;

        switch( _collision.gameObject.tag )
        {
            // player bullet collision
            case"bullet":
                var bullet = _collision.gameObject.GetComponent<BulletStat>();                
                if(bullet == null )
                {
                    return;
                }

                if( !bullet.m_isActive ) {
                    return;
                }
                // Clearing the flag makes each bullet count once, even if it touches several parts
                // or the same part again.
                bullet.m_isActive = false;
                // The direction runs from the bullet to the part's sampled position and is
                // normalized. It is then scaled by the bullet's impulse, both for the push and for
                // the vector passed with the damage.
                Vector2 impulse = GetPosition() - _collision.gameObject.transform.position;
                impulse.Normalize();

                SetImpuls( impulse * bullet.m_impulse );

                m_ragdoll.DealDamage(m_type, bullet.m_damage, (int)bullet.m_type, impulse * bullet.m_impulse, false, null);

                break;
            // saw
            case "saw":
                // A saw contact deals no damage here; it only stops an achievement and plays the
                // hit sound.
                if(!m_isDead) {
                    Achievement14.Stop(); 
                }
                dealedDamage = true;
                break;
            case "walls":
                // Dead parts skip all wall handling, including the sound.
                if (!m_isDead)
                {
                    Achievement14.Stop();  
                    Achievement17.Reset();  
                    Achievement25.Stop();
                    Achievement42.Reset();
                    Achievement81.Stop();
                    if (_collision.gameObject == Game.instance.placementGrid.GetBlock())
                        Achievement33.Progress();
                    
                    var v = m_rigidbody.velocity;
                    var vel = v.magnitude;

                    // Only impacts faster than 2.7 units per second deal the fixed 1.3 crash
                    // damage and spawn blood. From 2.5 up, a frozen part also throws ice sparks.
                    if (vel > 2.7f)
                    {
                        var hitCrashDamage = 1.3f;

                        // The shared fake wall is moved to the hit collider's centre and passed as
                        // the weapon object for ordinary walls.
                        if (WallManager.fakeWall != null)
                        {
                            WallManager.fakeWall.transform.position = _collision.collider.bounds.center;
                        }

                        // Blocks spawned from the grid are recognised by their clone name and
                        // reported under a fatality id passed as the weapon type.
                        if (_collision.gameObject.name == "block(Clone)")
                        {
                            m_ragdoll.DealDamage(m_type, hitCrashDamage, (int)FatalityType.FATALITY_MECH_CONSTRUCT_WALL, new Vector2(0, 1), false, _collision.gameObject);
                        }
                        else
                            m_ragdoll.DealDamage(m_type, hitCrashDamage, (int)WEAPON.WALL, new Vector2(0, 1), false, WallManager.fakeWall);

                        Game.instance.decalManager.SpawnAllBlood(transform.position, v, 1f, true, true);
                    }

                    dealedDamage = true;

                    if( vel > 2.5f && m_inFreez ) {
                        m_ragdoll.CreateIceSpark( transform.position );
                    }
                }
                
                break;
        }

        if( dealedDamage ) {

            // Volume scales with speed: 1.5 units per second gives 0.5, and 3 or faster is full
            // volume.
            var vel = m_rigidbody.velocity.magnitude;
            var vol = Mathf.Clamp( vel / 3, 0, 1 );
            m_ragdoll.PlaySoundHitOfWall( IsFrozen(), vol );
        }

    }

    // set red sprite on blood
    private void SetDamegedSprite()
    {
    }

    // set new state of body part in the scale with ragdoll
    private void SetDead( int weaponType)
    {
        // The guard keeps the blood from restarting if this runs again.
        if (!m_isDead)
        {
            m_blood.gameObject.GetComponent<ParticleBloodSwitcher>().ChangeColor();
            m_blood.Play();
        }

        m_isDead = true;
        m_ragdoll.SetAsDead(this);

        // Killing the head with the reindeer unlocks the Robot skin, and any head death turns off
        // the underwater sound effect.
        if(m_type == T_HEAD ) {

            if (weaponType == (int)WEAPON.REINDEER) {
                Achievement22.Progress();
                SkinManager.instance.OpenSkin(SkinEnum.Robot);
            }

            SoundManager.UnderwaterEffect(false);           
        }
        
        // delete joints to head 
        if( m_type != RagdollPart.T_BODY_0 &&
            m_type != RagdollPart.T_BODY_1 &&
            m_type != RagdollPart.T_BODY_2 &&
            gameObject.GetComponent<HingeJoint2D>() )
        {
            // Body segments keep their hinges; every other part detaches when it dies.
            gameObject.GetComponent<HingeJoint2D>().enabled = false;
        }

        // zero gravity logic
        if( !m_ragdoll.GetInZeroG() )
        {
            // Outside zero gravity, a dead part falls with gravity scale 1 and no drag; in zero
            // gravity its current settings are kept.
            m_rigidbody.drag = 0f;
            m_rigidbody.gravityScale = 1;
        }
    }

    /// <summary>
    /// Disables the hinge for any part type, unlike SetDead, which leaves body segments attached.
    /// </summary>
    public void DestroyJoint() {
        // delete joints to head 
        if( gameObject.GetComponent<HingeJoint2D>() ) {
            gameObject.GetComponent<HingeJoint2D>().enabled = false;
        }
    }

    public int GetPartType()
    {
        return m_type;
    }



    /// <summary>
    /// Passes no impulse and no weapon object. FIREGUN, GRAVITY_GUN, SHOCK and ICEGUN call
    /// weap.GetComponent, so those types need the full overload with a non-null weap.
    /// </summary>
    public void TakeDamage(float _damage, int weaponType)
    {
        TakeDamage(_damage, weaponType, Vector2.zero, null);
    }

    public void TakeDamage(float _damage, int weaponType, Vector2 impulse, GameObject weap)
    {
        // Dead parts ignore further damage, so the death steps below run at most once.
        if (m_isDead) {
            return;
        }

        // save value before shooting
        m_realHealth -= _damage;

        SetDamegedSprite();

        // Overkill is trimmed. With 10 health left, a 25 hit gives -15, so _damage becomes 10 and
        // health 0, and streaks and achievements count only the 10.
        if (m_realHealth <= 0)
        {
            _damage += m_realHealth;
            m_realHealth = 0;

            var dead = true;

            // The first body segment dies only when the ragdoll reports itself killed, which also
            // turns on the fatality. Otherwise the segment is held at 1 health and stays alive.
            if (m_type == RagdollPart.T_BODY_0)
            {
                if (m_ragdoll.IsKilled())
                {
                    m_ragdoll.TurnOnFatality(weaponType, weap);
                }
                else
                {
                    m_realHealth = 1;
                    dead = false;
                }
            }


            if( m_inFreez ) {
                Achievement115.Progress();
            }

            if( m_inAcid ) {
                Achievement95.Progress();
            }

            // if body part is dead
            if( dead ) {
                SetDead(weaponType);
            }
        }

        // m_health is synced only here, after the clamp, so UpdateDamageLevel and GetDamage see
        // the final value.
        m_health = m_realHealth;

        m_guiManager.AddDamageStreak(_damage);
        var blackhole = m_ragdoll.IsInBlackhole();
        if (blackhole)
        {
            Achievement45.Progress(_damage);
        }

        var freez = m_ragdoll.IsFrozen();
        if( freez ) {
            Achievement114.Progress(_damage);
        }


        Achievement121.Progress(_damage);
        Achievement122.Progress(_damage);
        Achievement123.Progress(_damage);
        Achievement124.Progress(_damage);
        Achievement125.Progress(_damage);
        Achievement126.Progress(_damage);
        Achievement127.Progress(_damage);
        Achievement110.Progress(_damage);

        if( m_ragdoll.isOnHook ) {
            Achievement54.Progress(_damage);
        }

        // The grid is searched for the block only for a weapon mounted on something.
        if (weap != null && weap.transform.parent != null && weap.transform.parent.gameObject == Game.instance.placementGrid.GetBlock())
            Achievement36.Progress();

        m_baseGUI.OnWeaponAttack(weaponType);

        // The weapon id picks a follow-up effect; types not listed here only add damage.
        switch ((WEAPON)weaponType)
        {
            case WEAPON.POISON:
                StartAcid(0);
                break;
                // start bullets effect
            case WEAPON.SHOCKER:
            case WEAPON.BULLETS:

                if (weaponType == (int) WEAPON.SHOCKER)
                {
                    Achievement13.Progress(_damage);
                }

                // With 100 max health, bullet damage totalling more than 5 shows level 1 and more
                // than 20 shows level 2. Both checks run in one call, so a single 25 hit jumps
                // from 0 to 2.
                m_bulletsDamage += _damage;
                if ((m_bulletsDamage > (m_maxHealth * 5) * .01f) && m_bulletsLevel == 0)
                {
                    m_bulletsLevel = 1;
                    m_bulletsAnim.SetInteger("bullets", m_bulletsLevel);
                }
                if ((m_bulletsDamage > (m_maxHealth * 20) * .01f) && m_bulletsLevel == 1)
                {
                    m_bulletsLevel = 2;
                    m_bulletsAnim.SetInteger("bullets", m_bulletsLevel);
                }

                break;

            case WEAPON.BUZZSAW: // start blades effect
            case WEAPON.REINDEER:
            case WEAPON.GRINDER:
                // Blades use the same 5% and 20% thresholds on their own running total.
                m_bladesDamage += _damage;
                if ((m_bladesDamage > (m_maxHealth * 5) * .01f) && m_bladesLevel == 0)
                {
                    m_bladesLevel = 1;
                    m_bladesAnim.SetInteger("blades", m_bladesLevel);
                }
                if ((m_bladesDamage > (m_maxHealth * 20) * .01f) && m_bladesLevel == 1)
                {
                    m_bladesLevel = 2;
                    m_bladesAnim.SetInteger("blades", m_bladesLevel);
                }
                break;
            case WEAPON.GASSING:
                StartBurn(2.4f);
                break;
            case WEAPON.FIREGUN:

                if( m_ragdoll.IsOnSpikes()) {
                    Achievement37.Progress(_damage);
                }
                Achievement38.Progress(_damage);

                // weap must carry a Firegun; a level 2 one starts the full 3 s burn.
                var fire = weap.GetComponent<Firegun>();

                if (fire.GetLevel() == 2)
                {
                    StartBurn(0);
                }
                else
                {
                    StartBurn(2.7f);
                }
                break;
            case WEAPON.GRAVITY_GUN:


                var black = weap.GetComponent<Blackhole>();
                // Only a level 2 gravity gun sets the part burning.
                if (black.GetLevel() == 2)
                {
                    StartBurn(2.4f);
                }

                break;
            case WEAPON.SAWN:

                Achievement79.Progress(_damage);

                StartBurn(2.7f);
                break;
            case WEAPON.FREEZ_RAY:
            case WEAPON.LASER:
                if (weaponType == (int) WEAPON.LASER)
                {
                    Achievement83.Progress(_damage);
                }
                StartBurn(2.7f);
                break;

            case WEAPON.SHOCK:
                var tesla = weap.GetComponent<Tesla>();

                // Shock starts through the ragdoll rather than on this part alone; level 2 passes
                // 0 for the longest shock.
                if (tesla.GetLevel() == 2)
                {
                    m_ragdoll.StartShock(0);
                }
                else
                {
                    m_ragdoll.StartShock(2.0f);
                }


                Achievement55.Progress();

                if( m_ragdoll.GetInWaterParts() > 0 ) {
                    Achievement53.Progress( _damage );
                }

                break;
            case WEAPON.ICEGUN:
                
                var ice = weap.GetComponent<icegun>();
                if( ice.GetLevel() == 2 )
                {
                    // Freezes through the ragdoll. Level 2 passes 0; otherwise it passes 4.9,
                    // which is 0.1 short of MAX_FREEZ_TIME on the count-up timer.
                    m_ragdoll.FreezAllParts(0f);
                }else {
                    m_ragdoll.FreezAllParts(MAX_FREEZ_TIME - MIN_FREEZ_TIME);
                }

                if( m_ragdoll.GetInGravityGun() ) {
                    Achievement58.Start();
                }

                break;
        }                
              
        // Runs after all the effects, and UpdateDamageLevel reads the m_health synced above.
        m_ragdoll.IncDamageOnThisUpdate(_damage);        
        UpdateDamageLevel();

    }

    public void StopRagdoll() {
        m_ragdoll.Stop();
    }

    public void SetBurnSpriteAlpha(float val) {

        // Skips the write when the alpha is unchanged, which it is on most FixedUpdate steps once
        // the overlay settles.
        if( m_burnSprite.color.a == val ) {
            return;
        }

        // Keeps the sprite's RGB and replaces only the alpha.
        m_burnSprite.color = new Color( m_burnSprite.color.r, m_burnSprite.color.g, m_burnSprite.color.b, val ); 
    }

    public void FixX()
    {
        // Assigning constraints replaces all flags, so this also lifts any rotation or Y lock set
        // earlier.
        m_rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    public void FreezPos()
    {
        // Fetches the Rigidbody2D again, so this and the two freeze methods below can run before
        // Start caches it.
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();

        m_rigidbody.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    public void FreezRotation()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();

        m_rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public void FreezAll()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();

        m_rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void UnfreezPos()
    {
        // Clears every constraint, including the rotation lock from FreezRotation. It uses the
        // cached body, so Start must have run first.
        m_rigidbody.constraints = RigidbodyConstraints2D.None;
    }

    public void EnterWater() {
        m_ragdoll.PartEnterWater();
    }

    public void ExitWater() {
        m_ragdoll.PartExitWater();
    }

    public void SetGravityScale( float scale ) {
        // SetDead later sets gravity scale 1 and drag 0 outside zero gravity, replacing the values
        // set here.
        m_rigidbody.gravityScale = scale;
    }

    public void SetDrag( float drag ) {
        m_rigidbody.drag = drag;
    }

    public Ragdoll GetRagdoll() {
        return m_ragdoll;
    }

    public bool IsInBurn() {
        return m_inBurn;
    }

    public bool IsFrozen() {
        return m_inFreez;
    }

    public bool IsInPoison() {
        return m_inAcid;
    }

    public void PlayAcidSound() {
        m_ragdoll.PlayAcidSound();
    }

    // constraints
    JointAngleLimits2D m_jointLimits;

    /// <summary>
    /// The wound levels only rise in this class: damageLvl runs 0 to 3, and the bullet and blade
    /// levels 0 to 2.
    /// </summary>
    public int damageLvl { get { return m_damageLvl; } }
    public int bulletDamageLvl { get { return m_bulletsLevel; } }
    public int bladeDamageLvl { get { return m_bladesLevel; } }
    public bool inShock { get { return m_inShock; } }
}
