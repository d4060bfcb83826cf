/*
 * A minigun weapon that shoots, sprays blood along its last aim, plays its attack animation and
 * shows its ammo on a progressor. Its spent sleeves are physics objects spawned into one container
 * kept across scene loads. They are tracked in a static list shared by every minigun, which holds
 * at most 50, loses dead sleeves each Update and is emptied in building mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniganFake : BaseWeapon {
    [Space(10)]
    [SerializeField]
    GameObject m_sleevePref;
    [Space(10)]
    GameObject m_ammoObj = null;

    protected SimpleProgressor m_progressor;
    private Animator m_animator;

    private static int m_maxCountOfSleeves = 50;
    private static List<GameObject> m_arrSleeves = new List<GameObject>();
    private DecalManager m_bloodManager = null;
    private GameObject m_laser;

    private GameObject m_sleevesContaner = null;

    protected override void Start() {
        // The laser sight is found and hidden here and only shown from level 2 on.
        m_weaponObj = gameObject.transform.Find("miniguntop").gameObject;
        m_laser = m_weaponObj.transform.Find("body").Find("uzi_lazer").gameObject;
        m_laser.SetActive(false);
        base.Start();
        
        m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
        
        m_animator = m_weaponObj.transform.Find("body").gameObject.GetComponent<Animator>();
        
        m_attackEnded = m_weaponObj.transform.Find("body").GetComponent<AttackEnded>();
        m_progressor = m_weaponObj.transform.Find("body").Find("progressor").GetComponent<SimpleProgressor>();
        CreateMiniganSleeveContaner();
    }

    public override void InitLevel(int lvl) {
        m_lvl = lvl;
        switch (m_lvl) {
            case 1:
                break;
            case 2:
                // Level 2 multiplies base damage by 1.3 and enables the laser sight.
                m_damage = m_baseDamage * 1.3f;
                m_laser.SetActive(true);
                m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
                break;
            default:
                break;
        }
        m_grid.SetZonesVisible(true);
    }

    protected override void UpdateShotAnim() {
        base.UpdateShotAnim();
        // Each time the attack animation reports it has ended, the marker resets and the state
        // returns to ATTACK for the next shot.
        if (m_attackEnded.IsEnded()) {
            m_attackEnded.Reset();
            ChangeState(State.ATTACK);
        }
    }
    
    public override void FatalityWaitMode() {
        base.FatalityWaitMode();
    }

    protected override void Update() {
        base.Update();
        // After RemoveAt, i is decremented so the element that slid into slot i is checked next.
        for (int i = 0; i < m_arrSleeves.Count; i++) {
            Sleeve sleeve = m_arrSleeves[i].GetComponent<Sleeve>();
            if (sleeve.IsDead()) {

                Destroy(m_arrSleeves[i]);
                m_arrSleeves.RemoveAt(i);
                i--;
            }
        }
        m_progressor.SetVals(m_ammo, m_maxAmmo);   
    }

    protected void OnShot() {
        WeaponSound.PlayMinigun(_audioSource);
        
        m_animator.SetTrigger("attack");

        // The achievement counts when ammo reaches zero and the minigun is parented directly to
        // the grid's block.
        if (m_ammo == 0 && m_grid.GetBlock() != null && 
            gameObject.transform.parent == m_grid.GetBlock().transform) {
            Achievement34.Progress(m_gridElement.GetWeaponType());
        }
    }

    protected override void GoToIdle() {
        base.GoToIdle();
    }

    protected override float Follow(RagdollPart _part) {
        return FollowAsFireWeapon(_part);
    }

    protected override void Attack(RagdollPart _part, float distance) {
        Shot(_part, distance, true);

        Vector3 bloodDir = m_lastAim;
        float angle = LightingSegment.GetAngle(bloodDir);
        bloodDir = LightingSegment.SetAngle(bloodDir, angle);
        
        m_bloodManager.SpawnMinigunBlood(_part.transform.position, bloodDir);
        Achievement14.Start();
        OnShot();
    }

    public override void BuildingMode() {
        base.BuildingMode();
        ClearSleeves();
    }

    public void CreateSleeve() {
        
        GameObject newSleeve = Instantiate(m_sleevePref);
        
        // At the cap the oldest sleeve is destroyed before the new one is added, so the count
        // stays at 50.
        if (m_arrSleeves.Count == m_maxCountOfSleeves) {
            Destroy(m_arrSleeves[0]);
            m_arrSleeves.RemoveAt(0);
        } else {
        }
        m_arrSleeves.Add(newSleeve);
        
        
        newSleeve.transform.parent = m_sleevesContaner.transform;
        newSleeve.transform.position = m_weaponObj.transform.Find("body").TransformPoint(new Vector3(-0.5f, 0f, 0f));
        Rigidbody2D rb = newSleeve.GetComponent<Rigidbody2D>();
        // This is the body's local +x in world space, turned -90 degrees and scaled to length 2.
        // For an unrotated body, (0.5, 0, 0) becomes (0, -2, 0), so the sleeve is kicked downward.
        Vector3 dir = m_weaponObj.transform.Find("body").TransformPoint(new Vector3(0f, 0f, 0f))
            - m_weaponObj.transform.Find("body").TransformPoint(new Vector3(-0.5f, 0f, 0f));
        
        dir = Quaternion.Euler(0f, 0f,-90f)*dir;
        dir.Normalize();
        dir *= 2f;
        rb.AddForce(dir, ForceMode2D.Impulse);
        // The integer overload picks a spin from 500 to 999.
        rb.angularVelocity = Random.Range(500,1000);
    }

    private void ClearSleeves() {
        if (m_arrSleeves.Count == 0) {
            return;
        }

        for (int i = 0; i < m_arrSleeves.Count; i++) {
            Destroy(m_arrSleeves[i]);
        }
        m_arrSleeves.Clear();
    }

    private void CreateMiniganSleeveContaner() {
        // An existing container is reused by name, so all miniguns share one and only the first
        // creates it.
        m_sleevesContaner = GameObject.Find("miniganSleevesContaner");
        if (m_sleevesContaner == null) {
            m_sleevesContaner = new GameObject();
            m_sleevesContaner.name = "miniganSleevesContaner";
            DontDestroyOnLoad(m_sleevesContaner);
        }
    }

    public override void SetProgressorColorMoreAmmo() {
        m_progressor.SetBarColorMoreAmmo();
    }

    public override void SetProgressorColorGreen() {
        m_progressor.SetGreenBarColor();
    }
}
