/*
 * Runs the finishing sequence that plays once the ragdoll is killed. Create starts the
 * FatalityCreate coroutine. After a short clamped delay, that coroutine switches the game into the
 * "fatality" state, puts grid weapons into wait mode and switches both cameras. It then spawns the
 * effect prefab for the fatality type (plus a word prefab for some types), advances achievements
 * and makes the ragdoll ignore weapon and bullet collisions. DestroyCurrFatality undoes most of
 * this: it returns the main camera to normal, destroys the spawned objects, sets the shared type
 * to -1 and restores ragdoll collisions. Start must have found the cameras, game and GUI manager
 * before Create is called.
 */
using UnityEngine;
using System;
using System.Collections;

public class FatalityManager : MonoBehaviour {

    /// <summary>
    /// Static, so the currentFatality property can read it without an instance reference. It holds
    /// a FatalityType value cast to int, from FatalityCreate until DestroyCurrFatality sets it to
    /// -1.
    /// </summary>
    static int m_currFatalityType;

    /// <summary>
    /// Prefabs assigned in the Inspector. FatalityCreate instantiates one of them per fatality
    /// type, and some types share a prefab: the spring one serves three types, the laser one two
    /// and the wall one two.
    /// </summary>
    public GameObject m_fireality;
    public GameObject m_fireality_word;
    public GameObject m_fishality;
    public GameObject m_fishality_word;
    public GameObject m_poisonality;
    public GameObject m_poisonality_word;
    public GameObject m_bombality;
    public GameObject m_bombality_word;
    public GameObject m_bulletality;
    public GameObject m_bulletality_word;
    public GameObject m_sawality;
    public GameObject m_sawality_word;
    public GameObject m_minality;
    public GameObject m_springality;
    public GameObject m_hookality;
    public GameObject m_stakality;
    public GameObject m_laserality;
    public GameObject m_bladality;
    public GameObject m_monstrality;
    public GameObject m_crossbowality;
    public GameObject m_rocketality;
    public GameObject m_shotgunality;
    public GameObject m_portality;
    public GameObject m_plasmality;
    public GameObject m_grenadality;
    public GameObject m_spikality;
    public GameObject m_fatality;
    public GameObject m_shurikenality;
    public GameObject m_frosenality;
    public GameObject m_diskality;
    public GameObject m_wallality;
    public GameObject m_blackholeality;
    public GameObject m_gravitality;
    public GameObject m_lightingality;
    public GameObject m_lightingality_word;

    /// <summary>
    /// Instances spawned by the last FatalityCreate, parented to this object and destroyed by
    /// DestroyCurrFatality. Unity's implicit bool checks on them are false once the objects are
    /// destroyed.
    /// </summary>
    private GameObject m_currFatality;
    private GameObject m_currFatalityWord;

 
    private Game m_game;
    /// <summary>
    /// Seconds FatalityCreate waits before acting. It is static, set to 0 by Create and
    /// DestroyCurrFatality, and clamped to 0..0.05 inside the coroutine.
    /// </summary>
    private static float m_fatalityDelay = 0f;

    private MainCamera m_cam;
    private ClearCamera m_clearCam;
    private bool m_needStopWeapons = false;
    private GUIManager m_guiManager;

    void Start()
    {
        // Keeps this object, and the fatality objects parented to it, alive across scene loads.
        // The lookups below run only once, so "Main Camera", "ClearScreen", "Game" and "Canvas"
        // must exist when Start runs.
        DontDestroyOnLoad(this);

        m_cam = GameObject.Find("Main Camera").GetComponent<MainCamera>();
        // The clear-screen camera is reached through the ClearScreen component rather than found
        // by name.
        m_clearCam = GameObject.Find("ClearScreen").GetComponent<ClearScreen>().GetClearCam();
        m_game = GameObject.Find("Game").GetComponent<Game>();

        m_guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
    }


    /// <summary>
    /// Debug kill bound to the A key in Update. Each listed part takes damage equal to its own max
    /// health, with damage type 0. The left foot and both lower hands take 0.99 of their max
    /// instead, so a max of 100 gives 99 damage.
    /// </summary>
    public void AttackRagdoll()
    {
        float multLowHP = 0.99f;
        int damageType = 0;
       
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_TORSO).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_TORSO).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_ARM).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_ARM).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_ARM).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_ARM).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_LEG_UPPER).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_LEG_UPPER).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_LEG_LOWER).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_LEG_LOWER).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_FOOT).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_FOOT).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_LEG_UPPER).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_LEG_UPPER).GetMaxHealth(), damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_LEG_LOWER).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_LEG_LOWER).GetMaxHealth(), damageType);

        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_HEAD).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_HEAD).GetMaxHealth(), damageType);

        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_FOOT).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_FOOT).GetMaxHealth() * multLowHP, damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_HAND_DOWN).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_LEFT_HAND_DOWN).GetMaxHealth() * multLowHP, damageType);
        m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN).TakeDamage(m_game.GetRagdoll().GetPartByType(RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN).GetMaxHealth() * multLowHP, damageType);
    }


    /// <summary>
    /// While the fire fatality is current, StartBurn is called every frame, not once.
    /// </summary>
    void Update()
    {
        if (m_currFatalityType == (int)FatalityType.FATALITY_FIRE)
        {

            m_game.GetRagdoll().StartBurn();
        }


        if (m_needStopWeapons == true)
            m_needStopWeapons = false;

        // Debug.isDebugBuild limits the A-key kill to the editor and development builds.
        if (UnityEngine.Input.GetKeyDown(KeyCode.A) && Debug.isDebugBuild == true)
        {

            AttackRagdoll();
        }
    }

    /// <summary>
    /// Entry point for a fatality. type is a FatalityType cast to int, ragdollPart is the part that
    /// was hit, and weap is the killing weapon, which may be null. The work runs in a coroutine so
    /// it can wait m_fatalityDelay first.
    /// </summary>
    public void Create(int type, RagdollPart ragdollPart, GameObject weap)
    {
        if (type == (int)FatalityType.FATALITY_PLASMALITY)
            m_fatalityDelay = 0f;
        else
            m_fatalityDelay = 0f;
        
        StartCoroutine(FatalityCreate(type, ragdollPart, weap));
    
    }

    IEnumerator FatalityCreate(int type, RagdollPart ragdollPart, GameObject weap) 
    {
        // Clamp the delay to the range 0..0.05 s; for example 0.2 becomes 0.05 and -1 becomes 0.
        if (m_fatalityDelay < 0)
            m_fatalityDelay = 0;
        if (m_fatalityDelay > 0.05f)
            m_fatalityDelay = 0.05f;
        yield return new WaitForSeconds(m_fatalityDelay);
        

        // Leaves speed-game mode first: its speed is reset and its GUI hidden.
        SpeedGameGUI.ResetSpeed();
        
        m_guiManager.HideSpeedGameGUI();


        // Sets the shared static game state string; DestroyCurrFatality does not change it back.
        Game.state = "fatality";
       
        // The switch below branches on this static copy, which Update and currentFatality also
        // read.
        m_currFatalityType = type;
        
        // Grid weapons go to building mode when there is no weapon, or when the weapon has a
        // GridElement that is neither a minigun nor a flamethrower. A minigun, a flamethrower, or
        // a weapon without a GridElement skips that call. Every fatality then gets fatality-wait
        // mode.
        if (weap == null ||
            (weap.GetComponent<GridElement>() != null &&
            weap.GetComponent<GridElement>().GetWeaponType() != WeaponType.WEAPON_MINIGUN &&
            weap.GetComponent<GridElement>().GetWeaponType() != WeaponType.WEAPON_FLAMETHROWER))
        {
            Game.instance.placementGrid.AllWeaponsBuildingMode();
        }
        Game.instance.placementGrid.AllWeaponsFatalityWaitMode();

        // Zero-G is reduced and both cameras enter fatality mode before anything spawns.
        // DestroyCurrFatality later calls NormalMode only on the main camera.
        m_game.ReduceZeroG();
        m_cam.FatalityMode();
        m_clearCam.FatalityMode();
        
        // The ragdoll position is used as the spawn point only in the fish and fire cases.
        Vector3 ragdollPos = m_game.GetRagdollPos();
        Vector3 pos = new Vector3();
        
        // Achievement35 progresses only when the killing weapon is a direct child of the grid's
        // block object.
        GameObject block = Game.instance.placementGrid.GetBlock();
        if (weap != null && block != null && weap.transform.parent == block.transform)
            Achievement35.Progress();
       
        //for Steam
        if (!GameSave.IsSteamAchievementOpened(30))
            GameSave.OpenSteamAchievement(30, 0, 0, true);

        // Achievement129 progresses on every fatality, before the per-type achievement in the
        // switch.
        Achievement129.Progress();
        // A type with no case spawns nothing new, so both fields keep their previous references.
        switch (m_currFatalityType)
        {
            // This case dereferences weap, so it needs a weapon that carries a WaterPool. The
            // weapon moves onto the "fatality" layer, the hit part is frozen, and the fish spawns
            // at the ragdoll.
            case (int)FatalityType.FATALITY_FISHALITY:
                BaseWeapon.SetLayerRecursively(weap, "fatality");
                ragdollPart.FreezPos();
                pos = ragdollPos;
               
                m_currFatality = Instantiate(m_fishality, pos, new Quaternion(0, 0, 0, 0));
                m_currFatality.GetComponent<Fishality>().SetWaterPoolRed(weap.GetComponent<WaterPool>());

                m_currFatalityWord = Instantiate(m_fishality_word, new Vector3(), new Quaternion(0, 0, 0, 0));
                // Word placement depends on the weapon's height. At y <= -1.2 the word stays at
                // the origin. Above 1.7 it goes 4.2 below the weapon (y 2 gives -2.2). In between
                // it goes 1.2 above (y 0 gives 1.2).
                if (weap.transform.position.y > -1.2f)
                {
                    if (weap.transform.position.y > 1.7f)
                        m_currFatalityWord.transform.position = new Vector3(0, weap.transform.position.y - 4.2f, 0);
                    else
                        m_currFatalityWord.transform.position = new Vector3(0, weap.transform.position.y + 1.2f, 0);

                }
                Achievement72.Progress();
                break;
            // The fire effect spawns at the ragdoll's x but at a fixed y of -4.3. Only
            // FATALITY_FIRE, not the flamethrower type, makes Update call StartBurn.
            case (int)FatalityType.FATALITY_FIRE:
            case (int)FatalityType.FATALITY_MECH_FLAMETHROWER:

                ragdollPart.FreezPos();
                pos = ragdollPos;
                pos.y = -4.3f;

                m_currFatality = Instantiate(m_fireality, pos, new Quaternion(0, 0, 0, 0));
                m_currFatalityWord = Instantiate(m_fireality_word, new Vector3(), new Quaternion(0, 0, 0, 0));
                m_game.GetRagdoll().Stop();
                Achievement40.Progress();
                break;
            case (int)FatalityType.FATALITY_POISONALITY:
            case (int)FatalityType.FATALITY_GAS:
                // Pins the main body's x position. Instantiate without a position places the
                // prefab at its own stored position.
                m_game.GetRagdoll().mainBody.FixX();
                m_currFatality = Instantiate(m_poisonality);
                Achievement96.Progress();
                break;
            case (int)FatalityType.FATALITY_BLADALITY:
                m_currFatality = Instantiate(m_bladality);
                Achievement24.Progress();
                break;
            case (int)FatalityType.FATALITY_BOMBALITY:
                m_currFatality = Instantiate(m_bombality);
                Achievement52.Progress();
                break;
            case (int)FatalityType.FATALITY_GRENADALITY:
                m_currFatality = Instantiate(m_grenadality);
                Achievement120.Progress();
                break;
            case (int)FatalityType.FATALITY_BULLETALITY:

                m_currFatality = Instantiate(m_bulletality);
                ragdollPart.FreezPos();
                m_currFatalityWord = Instantiate(m_bulletality_word, new Vector3(), new Quaternion(0, 0, 0, 0));
                Achievement16.Complete();
                break;
            case (int)FatalityType.FATALITY_SAWALITY:
                m_currFatality = Instantiate(m_sawality);
                ragdollPart.FreezPos();
                Achievement28.Complete();
                break;
            // MINALITY uses the spring prefab, while FATALITY_MINE further down uses m_minality.
            // All three spring cases pass weap to SetSpring before calling Init.
            case (int)FatalityType.FATALITY_MINALITY:
                m_currFatality = Instantiate(m_springality);
                m_currFatality.GetComponent<Springality>().SetSpring(weap);
                m_currFatality.GetComponent<Springality>().Init();
                Achievement8.Complete();
                break;
            case (int)FatalityType.FATALITY_SPRINGALITY:
                m_currFatality = Instantiate(m_springality);
                m_currFatality.GetComponent<Springality>().SetSpring(weap);
                m_currFatality.GetComponent<Springality>().Init();
                Achievement8.Complete();
                break;
            case (int)FatalityType.FATALITY_GRIPPALITY:
                m_currFatality = Instantiate(m_springality);
                m_currFatality.GetComponent<Springality>().SetSpring(weap);
                m_currFatality.GetComponent<Springality>().Init();
                Achievement8.Complete();
                break;
            case (int)FatalityType.FATALITY_HOOKALITY:
                m_currFatality = Instantiate(m_hookality);
                Achievement64.Progress();
                break;
            case (int)FatalityType.FATALITY_STAKALITY:
                m_currFatality = Instantiate(m_stakality);
                Achievement92.Progress();
                break;
            // The mech laser and mech saw types share the laser prefab and Achievement84.
            case (int)FatalityType.FATALITY_MECH_LASER:
                m_currFatality = Instantiate(m_laserality);
                Achievement84.Progress();
                break;
            case (int)FatalityType.FATALITY_MECH_SAW:
                m_currFatality = Instantiate(m_laserality);
                Achievement84.Progress();
                break;
            case (int)FatalityType.FATALITY_MONSTRALITY:
                m_currFatality = Instantiate(m_monstrality);
                Achievement108.Progress();
                break;
            case (int)FatalityType.FATALITY_CROSSBOWALITY:

                m_currFatality = Instantiate(m_crossbowality);
                Achievement12.Complete();
                break;
            case (int)FatalityType.FATALITY_ROCKETALITY:
                m_currFatality = Instantiate(m_rocketality);
                Achievement44.Progress();
                break;
            case (int)FatalityType.FATALITY_LIGHTNALITY:
            case (int)FatalityType.FATALITY_MECH_LIGHTING:
                m_currFatality = Instantiate(m_lightingality);
                Achievement56.Progress();
                break;
            case (int)FatalityType.FATALITY_SHOTGUNALITY:
                m_currFatality = Instantiate(m_shotgunality);
                Achievement76.Progress();
                break;
            case (int)FatalityType.FATALITY_PORTALITY:
                m_currFatality = Instantiate(m_portality);
                Achievement32.Complete();
                break;
            case (int)FatalityType.FATALITY_PLASMALITY:
                m_currFatality = Instantiate(m_plasmality);
                // The plasma effect receives the killing weapon right after it is instantiated.
                m_currFatality.GetComponent<Plasmality>().SetWeapon(weap);
                Achievement20.Complete();
                break;
            // The minigun type uses the generic m_fatality prefab.
            case (int)FatalityType.FATALITY_MINIGUN:
                Achievement88.Progress();
                m_currFatality = Instantiate(m_fatality);
                break;
            case (int)FatalityType.FATALITY_SPIKALITY:
                m_currFatality = Instantiate(m_spikality);
                Achievement100.Progress();
                break;
            case (int)FatalityType.FATALITY_MINE:
                m_currFatality = Instantiate(m_minality);
                Achievement4.Complete();
                break;
            case (int)FatalityType.FATALITY_SHURIKENALITY:
                m_currFatality = Instantiate(m_shurikenality);
                Achievement68.Progress();
                break;
            case (int)FatalityType.FATALITY_BLACKHOLEALITY:

                m_currFatality = Instantiate(m_blackholeality);

                Achievement48.Progress();
                break;
            // Both shock types spawn m_frosenality.
            case (int)FatalityType.FATALITY_MECH_SHOCK_PULSE:
            case (int)FatalityType.FATALITY_MECH_SHOCK:
                Achievement116.Progress();
                m_currFatality = Instantiate(m_frosenality);
                break;
            case (int)FatalityType.FATALITY_GRAVITANILITY:
                
                m_currFatality = Instantiate(m_gravitality);

                // The gravity effect gets the weapon before its own Start runs.
                m_currFatality.GetComponent<Gravitality>().SetWeapon(weap);
                Achievement60.Progress();
                break;
            case (int)FatalityType.FATALITY_DISKALITY:
                m_currFatality = Instantiate(m_diskality);
                Achievement80.Progress();
                break;
            // Both wall types build the wall from weap; only the mech variant advances an
            // achievement.
            case (int)FatalityType.FATALITY_MECH_CONSTRUCT_WALL:
                m_currFatality = Instantiate(m_wallality);
                m_currFatality.GetComponent<Wallality>().Create(weap);
                Achievement130.Progress();
                break;
            case (int)FatalityType.FATALITY_WALL:
                m_currFatality = Instantiate(m_wallality);
                m_currFatality.GetComponent<Wallality>().Create(weap);
                break;
        }

        // Spawned objects become children of this persistent manager, so they follow its
        // DontDestroyOnLoad lifetime.
        if (m_currFatality)
            m_currFatality.transform.parent = transform;
       
        if (m_currFatalityWord)

            m_currFatalityWord.transform.parent = transform;
        // Collision changes come after spawning. The "fatality"-weapon ignore set here is not
        // reverted by PhysicsLayersNormalMode.
        PhysicsLayersFatalityMode();
        
        // The helmet manager is told the fatality type last, after everything else is set up.
        HelmetManager.instance.OpenFromFatality(m_currFatalityType);
    }

    /// <summary>
    /// Also runs when nothing was spawned. The null checks skip the Destroy calls, but the camera,
    /// type, physics layers and delay are still reset.
    /// </summary>
    public void DestroyCurrFatality()
    {
        m_cam.NormalMode();

        if (m_currFatality)
        {
            // Outside sandbox mode, destroying a spawned effect also calls GameSave.OpenSandbox.
            if (!GameMode.GetInSandbox())
                GameSave.OpenSandbox();

            Destroy(m_currFatality);
        
        }

        if (m_currFatalityWord)

            Destroy(m_currFatalityWord);

        // -1 means no fatality is active for currentFatality readers, and it stops Update's burn
        // call.
        m_currFatalityType = -1;

        PhysicsLayersNormalMode();
        m_fatalityDelay = 0f;
    }

    /// <summary>
    /// Static read-only view of the shared fatality type.
    /// </summary>
    public static int currentFatality
    {
        get { return m_currFatalityType; }
    }

    /// <summary>
    /// The ragdoll ignores the weapon and bullet layers, and the "fatality" layer, where the fish
    /// case moves the weapon, ignores weapons.
    /// </summary>
    void PhysicsLayersFatalityMode()
    {
        int ragdollLayer = LayerMask.NameToLayer("ragdoll");
        int weaponLayer = LayerMask.NameToLayer("weapon");
        int bulletLayer = LayerMask.NameToLayer("bullet");

        Physics2D.IgnoreLayerCollision(ragdollLayer, weaponLayer, true);
        Physics2D.IgnoreLayerCollision(ragdollLayer, bulletLayer, true);

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("fatality"), weaponLayer, true);
    }

    /// <summary>
    /// Restores ragdoll collisions with weapons and bullets; the fatality-weapon pair stays
    /// ignored.
    /// </summary>
    void PhysicsLayersNormalMode()
    {
        int ragdollLayer = LayerMask.NameToLayer("ragdoll");
        int weaponLayer = LayerMask.NameToLayer("weapon");
        int bulletLayer = LayerMask.NameToLayer("bullet");

        Physics2D.IgnoreLayerCollision(ragdollLayer, weaponLayer, false);
        Physics2D.IgnoreLayerCollision(ragdollLayer, bulletLayer, false);
    }
}
