/*
 * A mine weapon that explodes when a live ragdoll part enters its trigger during play. A
 * non-center mine explodes at once through Attack. A center-placed mine first flags itself stuck,
 * parents itself to the touching body about 0.01 s later, and explodes 1 s after the touch. Update
 * drives three frame timers (stick, boom, hide), then toggles the glow animation. PlayMode saves
 * the pose that BuildingMode restores, while UpdatePlacement swaps the center and wall visuals
 * outside play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mine : BaseWeapon {
    [Space(20)]
    [SerializeField]
    GameObject m_boomWallPref;
    [SerializeField]
    GameObject m_bommPref = null;
    [Space(20)]
    public float m_impul = 0f;
    public float m_impulseRadius = 3f;
    /// <summary>
    /// Shared by every mine: the time after which the next center explosion effect may come, so it
    /// rate-limits that effect across all mines, not per mine.
    /// </summary>
    private static float _nextExplosionTime;

    
    /// <summary>
    /// Seconds from explosion until Hide deactivates the mine. This and the two delays below each
    /// run as a timer that accumulates Time.deltaTime until it reaches the limit.
    /// </summary>
    private float m_timeToHide = 2f;
    private float m_timeToSBoom = 1f;

    /// <summary>
    /// Pose captured in PlayMode and written back in BuildingMode unless the game state is
    /// "fatality".
    /// </summary>
    private Vector3 m_position = new Vector3();
    private Vector3 m_angle = new Vector3();
    
    /// <summary>
    /// Set once the mine has exploded; it stops a second non-center attack and freezes the glow
    /// animation until BuildingMode clears it.
    /// </summary>
    bool m_worked = false;

    bool m_needHide = false;
    float m_currTimeToHide = 0f;

    GameObject m_boom = null;

    bool m_needBoom = false;
    float m_curTimeToBoom = 0f;

    Animator m_buttonAnim;
    bool m_following = false;

    /// <summary>
    /// Set on first contact, before the mine is actually parented, so repeated triggers during the
    /// stick delay are ignored.
    /// </summary>
    bool m_stuck = false;
    bool m_needStick = false;
    float m_timeToStick = 0.01f;
    float m_curTimeToStick = 0f;
    GameObject m_bodyToStick = null;

    /// <summary>
    /// Placement last applied by SetInCenter; starting at -1 makes the first comparison differ
    /// unless the placement itself reads -1.
    /// </summary>
    int m_prevPlacement = -1;

    /// <summary>
    /// Visual child matching the current placement, assigned in SetInCenter; it is hidden on
    /// explosion and shown again by Hide and ResetHide.
    /// </summary>
    GameObject m_currentMine = null;

    const float TIMEOUT_EXPLOSION = 0.1f;

    /// <summary>
    /// m_countMineOnRagdol goes up when UpdateSteak parents a mine to a body and down when Boom or
    /// BuildingMode finds it still parented.
    /// </summary>
    public static int m_countRemoveMine = 0;
    public static int m_countMineOnRagdol = 0;

    void Awake() {

    }

    protected override void Start() {
        base.Start();
        m_needFollowRagdollParts = false;
    }

    /// <summary>
    /// Level 2 and level 3 switch the grid element to placement modes 6 and 15; level 1 and any
    /// other value keep the current mode.
    /// </summary>
    public override void InitLevel(int lvl) {
        m_lvl = lvl;
        switch (m_lvl) {
            case 1:
                break;
            case 2:
                m_gridElement.SetMyPlacementMode(6);
                break;
            case 3:
                m_gridElement.SetMyPlacementMode(15);
                break;
            default:
                break;
        }
        m_grid.SetZonesVisible(true);
    }

    /// <summary>
    /// The timers run before the state checks, so a pending hide, stick or boom still finishes in
    /// any game state.
    /// </summary>
    protected override void Update() {
        base.Update();
        UpdateHide();
        UpdateSteak();
        UpdateBoom();
        UpdatePlacement();
        if (Game.state == "build") {
            return;
        }
        if (m_buttonAnim == null) {
            return;
        }
        if (m_worked) {
            return;
        }
        // SetBool is called only on a change of follow radius, so the animator gets one call per
        // transition instead of one per frame.
        if (m_isInFollowRadius) {
            if (!m_following) {
                m_buttonAnim.SetBool("follow", true);
                m_following = true;
            }
        }
        else {
            if (m_following) {
                m_buttonAnim.SetBool("follow", false);
                m_following = false;
            }
        }
        
    }

    /// <summary>
    /// Applies the area damage and impulse, then records the sounds and achievements for one
    /// explosion.
    /// </summary>
    protected void OnShot() {
        Functions.ExplotionDamageAndImpulse(m_ragdoll, m_radiusRenderer.transform.position, m_impulseRadius, m_impul, m_damage, m_gridElement.GetWeaponType());

        Achievement15.Progress();

        SoundManager.PlayMineExplosion(1f);

        Achievement2.MineExploded();
    }

    /// <summary>
    /// Hides the mine visual and starts the hide timer, so the object stays active for 2 s while
    /// the effect plays.
    /// </summary>
    protected override void Attack(RagdollPart _part, float distance) {
        Shot(_part, distance, true);
        OnShot();

        m_currentMine.SetActive(false);

        m_needHide = true;

        Game.instance.decalManager.SpawnExplotionDecal(cachedTransform.position, 0.5f);
        Vector3 bloodDir = new Vector3(1f, 0f, 0f);
        bloodDir = cachedTransform.TransformVector(bloodDir);
        Game.instance.decalManager.SpawnMinigunBlood(_part.transform.position, bloodDir);

        Achievement3.Progress();
        
        m_worked = true;
        if (!GameSave.IsSteamAchievementOpened(0)) {
            GameSave.OpenSteamAchievement(0);
        }
        // A stuck mine only gets a new center effect once the shared cooldown has passed;
        // otherwise m_boom keeps what it already held.
        if (m_stuck) {
            if (Time.time > _nextExplosionTime) {
                m_boom = PoolManager.instance.mineCenterExplosionPool.GetObject();
                StartCoroutine(ReturnExplosionToPool(m_boom.GetComponent<ParticleSystem>().main.duration, PoolManager.instance.mineCenterExplosionPool));
                m_boom.transform.position = cachedTransform.TransformPoint(new Vector3(0.22f, -0.23f, -1f));
                _nextExplosionTime = Time.time + TIMEOUT_EXPLOSION;
            }
            if (m_boom != null) {
                m_boom.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
        }
        else {
            m_boom = PoolManager.instance.mineWallExplosionPool.GetObject();
            StartCoroutine(ReturnExplosionToPool(m_boom.GetComponent<ParticleSystem>().main.duration, PoolManager.instance.mineWallExplosionPool));
            m_boom.transform.position = transform.TransformPoint(new Vector3(0.35f, -0.25f, -1f));
            // The effect is mirrored by the mine's x scale. For example, a mine at z = 0 gives -90
            // with scale 1 and 90 with scale -1.
            m_boom.transform.eulerAngles = new Vector3(m_boom.transform.eulerAngles.x, m_boom.transform.eulerAngles.y, 
                (transform.eulerAngles.z-90) * transform.localScale.x);
        }

        if (m_boom != null) {
            // LEFT and RIGHT placements show the vertical ring. Any other placement shows the
            // horizontal ring, but only when the mine is not stuck.
            if (m_gridElement.GetMyPlacement() == GridElement.LEFT ||
                m_gridElement.GetMyPlacement() == GridElement.RIGHT) {
                m_boom.transform.Find("ringH").gameObject.SetActive(false);
                m_boom.transform.Find("ringV").gameObject.SetActive(true);
            }
            else if(!m_stuck) { 
                m_boom.transform.Find("ringH").gameObject.SetActive(true);
                m_boom.transform.Find("ringV").gameObject.SetActive(false);
                
            }
        }

        // On a dead ragdoll the three body parts get an upward impulse of (0, 4) and the effect
        // moves to the "fatality" layer.
        if (m_ragdoll.isDead()) {
            m_ragdoll.GetPartByType(RagdollPart.T_BODY_0).SetImpuls(new Vector2(0f, 4f));
            m_ragdoll.GetPartByType(RagdollPart.T_BODY_1).SetImpuls(new Vector2(0f, 4f));
            m_ragdoll.GetPartByType(RagdollPart.T_BODY_2).SetImpuls(new Vector2(0f, 4f));
            Functions.ChangeLayer(m_boom, "fatality");
        }
    }

    /// <summary>
    /// Waits for the effect's particle duration, then returns whatever m_boom refers to at that
    /// moment.
    /// </summary>
    private System.Collections.IEnumerator ReturnExplosionToPool(float _time, Pool _pool) {
        yield return new WaitForSeconds(_time);
        _pool.ReturnObject(m_boom);
    }

    protected override void HideWeapon() {
        base.HideWeapon();
        gameObject.SetActive(false);
    }

    protected override void OnTriggerEnter2D(Collider2D _collider) {
        base.OnTriggerEnter2D(_collider);
        if (Game.state == "build") {
            return;
        }


        // Only live player parts count, and only while the mine is unparented and not already
        // stuck.
        if (_collider.gameObject.tag == "Player"
            && gameObject.transform.parent == null
            && !m_stuck
            && !_collider.gameObject.GetComponent<RagdollPart>().isDead) {
            // A center mine delays its blast: both the stick and the boom timers start in this
            // frame.
            if (m_gridElement.GetMyPlacement() == GridElement.CENTER) {
                m_needStick = true;
                m_stuck = true;
                m_bodyToStick = _collider.gameObject;
                m_needBoom = true;
            } else {
                if (m_worked) {
                    return;
                }
                RagdollPart part = _collider.gameObject.GetComponent<RagdollPart>();
            
                if (part.isDead) {
                    return;
                }
                Attack(part, 0f);
            }
            
        }
    }

    /// <summary>
    /// Unparents the mine and zeroes its rotation before Attack, so the effect is placed in world
    /// space rather than on the moving body.
    /// </summary>
    private void Boom() {
        float angle = 0f;

        if (cachedTransform.parent != null) {
            m_countMineOnRagdol--;
        }

        cachedTransform.parent = null;

        cachedTransform.eulerAngles = new Vector3(0f, 0f, angle);

        Attack(m_bodyToStick.GetComponent<RagdollPart>(), 0f);
    }

    private void UpdateBoom() {
        if (m_needBoom) {
            m_curTimeToBoom += Time.deltaTime;
            // For example, at 60 fps about 60 frames of roughly 0.0167 s reach the 1 s delay, and
            // then the timer resets and Boom fires once.
            if (m_curTimeToBoom >= m_timeToSBoom) {
                m_curTimeToBoom = 0f;
                Boom();
                
                m_needBoom = false;
                
            }
        }
    }

    private void UpdateSteak() {
        if (m_needStick) {
            m_curTimeToStick += Time.deltaTime;
            // The 0.01 s delay usually passes on the next frame, which parents the mine to the
            // body it touched.
            if (m_curTimeToStick >= m_timeToStick) {
                m_needStick = false;
                m_curTimeToStick = 0f;
                cachedTransform.parent = m_bodyToStick.transform;
                m_countMineOnRagdol++;
            }
        }
    }

    private void UpdateHide() {
        if (m_needHide) {
            m_currTimeToHide += Time.deltaTime;
            if (m_currTimeToHide >= m_timeToHide) {
                Hide();
                m_needHide = false;
                m_currTimeToHide = 0f;
            }
        }
    }

    /// <summary>
    /// The mine visual is re-enabled before the object is deactivated, so it shows again when
    /// BuildingMode reactivates the object.
    /// </summary>
    private void Hide() {
        m_currentMine.SetActive(true);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reactivates the mine and clears its explosion state. In the "fatality" state the parent,
    /// pose and effect are left as they are.
    /// </summary>
    public override void BuildingMode() {
        base.BuildingMode();

        gameObject.SetActive(true);
        ResetHide();
        m_worked = false;

        if (cachedTransform.parent != null) {
            m_countMineOnRagdol--;
        }
        if (Game.state != "fatality") {
            if (m_boom) {
                m_boom.SetActive(false);
            }
            cachedTransform.parent = null;
            cachedTransform.position = m_position;
            cachedTransform.eulerAngles = m_angle;
        }
        if (m_buttonAnim != null) {
            m_buttonAnim.SetBool("follow", false);
        }
        
        
        
        m_curTimeToBoom = 0f;
        m_needBoom = false;
    }

    /// <summary>
    /// The collider is set as a trigger so that contact arrives through OnTriggerEnter2D.
    /// </summary>
    public override void PlayMode() {
        base.PlayMode();

        m_collider.enabled = true;
        m_collider.isTrigger = true;

        m_position = cachedTransform.position;
        m_angle = cachedTransform.eulerAngles;

        m_stuck = false;

        // The glow animator is looked up under whichever visual SetInCenter made active.
        if (m_gridElement.GetMyPlacement() == GridElement.CENTER) {
            m_buttonAnim = cachedTransform.Find("mineCenter").Find("mine_glow_holder").Find("mine_glow_animation").gameObject.GetComponent<Animator>();
        }
        else {
            m_buttonAnim = cachedTransform.Find("mine_holder").Find("mine_glow_holder").Find("mine_glow_animation").gameObject.GetComponent<Animator>();
        }
        
        
    }

    private void ResetHide() {
        m_needHide = false;
        m_currTimeToHide = 0f;
        m_currentMine.SetActive(true);
    }

    /// <summary>
    /// Only placement changes outside play restyle the mine; the comparison with m_prevPlacement
    /// skips repeated work on every other frame.
    /// </summary>
    private void UpdatePlacement() {
        if (Game.state == "play") {
            return;
        }
        if (m_gridElement.GetMyPlacement() == m_prevPlacement)
        {
            return;
        }

        if (m_gridElement.GetMyPlacement() == GridElement.CENTER)
        {
            SetInCenter(true);
        }
        else {
            SetInCenter(false);
        }
        m_prevPlacement = m_gridElement.GetMyPlacement();
    }

    /// <summary>
    /// Both branches set the same grid size, collider and selection transform. They differ in which
    /// visual is active, the radius renderer offset and the SetupQuad call.
    /// </summary>
    private void SetInCenter(bool _val) {
        GameObject selectionRenderer = cachedTransform.Find("selection_renderer").gameObject;
        if (_val) {
            cachedTransform.Find("mineCenter").gameObject.SetActive(true);
            cachedTransform.Find("mine_holder").gameObject.SetActive(false);
            m_currentMine = cachedTransform.Find("mineCenter").gameObject;
            m_gridElement.sizeX = 10;
            m_gridElement.sizeY = 10;
            m_gridElement.SetupQuad();
            selectionRenderer.transform.localScale = new Vector3(1f, 1f, 1f);
            selectionRenderer.transform.localPosition = new Vector3(0f, -0.5f, -3f);
            m_collider.size = new Vector2(0.47f, 0.47f);
            m_collider.offset = new Vector2(0.25f, -0.25f);
            m_radiusRenderer.transform.localPosition = new Vector3(0.1f, -0.1f, 0f);
            cachedTransform.Find("mineCenter").localPosition = new Vector3(0.25f, -0.25f, 0f);
        }
        else {
            cachedTransform.Find("mineCenter").gameObject.SetActive(false);
            cachedTransform.Find("mine_holder").gameObject.SetActive(true);
            m_currentMine = gameObject.transform.Find("mine_holder").gameObject;
            m_gridElement.sizeX = 10;
            m_gridElement.sizeY = 10;
            selectionRenderer.transform.localScale = Vector3.one;
            selectionRenderer.transform.localPosition = new Vector3(0f, -0.5f, -3f);
            m_collider.size = new Vector2(0.47f, 0.47f);
            m_collider.offset = new Vector2(0.25f, -0.25f);
            m_radiusRenderer.transform.localPosition = new Vector3(0.25f, -0.25f, 0f);
        }
    }

    public override void Place() {
        Achievement1.MinePlaced();

        // Tutorial progress 1 advances to stage 3 only when the mine's local x lies strictly
        // between -0.5 and 0.5; x = 0.5 does not qualify.
        if (GameSave.GetTutorialProgress() <= 3) {
            Game.instance.guiManager.GetBaseGUI().SetVisibleAchievements(2);
        }
        

        if (GameSave.GetTutorialProgress() == 1) {
            if (cachedTransform.localPosition.x > -0.5f) {
                if (cachedTransform.localPosition.x < 0.5f) {
                    //do Progress for Tutorial Step: Place center Mine
                    Game.instance.guiManager.SetTutorialStage2(3);
                    GameSave.SetTutorialProgress2(3);
                    Game.instance.guiManager.GetBuildingGUI().ShowStartGame();
                }
            }
        }
        // At progress 3, a mine placed outside that band sends the tutorial back to stage 2 with
        // progress 1.
        if (GameSave.GetTutorialProgress() == 3) {
            if (cachedTransform.localPosition.x < -0.5f || cachedTransform.localPosition.x > 0.5f) {
                Game.instance.guiManager.SetTutorialStage2(2);
                GameSave.SetTutorialProgress2(1);
            }
        }
    }
}
