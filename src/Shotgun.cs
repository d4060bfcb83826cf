/*
 * Drives a shotgun whose damage waits for the end of its firing animation. Attack stores the part,
 * raises the "attack" animator flag and spawns a blood decal. When AttackEnded reports the
 * animation finished, UpdateShootAnim spawns a muzzle particle and calls DealDamage. DealDamage
 * runs the base attack, refreshes the ammo bar and ejects a shell. Shells go into a static list
 * shared by every shotgun, capped at 50 and swept once each Sleeve reports dead. Muzzle particles
 * are tracked per instance and destroyed when they stop playing. BuildingMode resets both lists
 * and the animation state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class Shotgun : BaseWeapon
{
    [SerializeField, Space(10)]
    private GameObject m_shoot;

    private Animator m_animator;

    [SerializeField]
    private GameObject m_sleevePref;

    private RagdollPart m_partToDamage;

    /// <summary>
    /// Upper bound on live shells. At the cap, the oldest is destroyed before a new one is added.
    /// </summary>
    static int m_maxCountOfSleeves = 50; // Count of sleeves
    /// <summary>
    /// Shared by all Shotgun instances, so each shotgun's Update sweeps every shell and any
    /// BuildingMode clears them all.
    /// </summary>
    static List<GameObject> m_arrSleeves = new List<GameObject>(); // Array of sleeves
    private List<ParticleSystem> m_arrShootAnim = new List<ParticleSystem>();
	
	protected SimpleProgressor m_progressor;

    protected override void Start(){
        base.Start();
        m_weaponObj = transform.Find("shotgun_animation").gameObject;
        m_animator = m_weaponObj.GetComponent<Animator>();
        m_attackEnded = m_weaponObj.GetComponent<AttackEnded>();
		m_progressor = m_weaponObj.transform.Find("progressor").GetComponent<SimpleProgressor>();
		// The bar starts full.
		m_progressor.SetVals (m_maxAmmo, m_maxAmmo);
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;
        // Level 2 raises damage to 1.3 times base. Level 1 and any other level leave it unchanged.
        switch(m_lvl)
        {
            case(1): {break;}
            case (2):
                {
                    m_damage = m_baseDamage * 1.3f;
                    m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
                    break;
                }
        }
		m_grid.SetZonesVisible(true);
    }

    protected override void Update()
    {
        base.Update();
        UpdateShootAnim();

        // delete sleeves
        for (int i = 0; i < m_arrSleeves.Count; i++)
        {
            // A shell is removed only after its Sleeve component flags it dead. The i-- keeps the
            // index on the element that shifted down after RemoveAt.
            Sleeve sleeveScript = m_arrSleeves[i].GetComponent<Sleeve>();
            if (sleeveScript.IsDead())
            {
                Destroy(m_arrSleeves[i]);
                m_arrSleeves.RemoveAt(i);
                i--;
            }
        }
    }

    protected override void Attack(RagdollPart _part, float distance)
    {
        m_partToDamage = _part;
        // The flag stays true until DealDamage clears it once the shot has landed.
        m_animator.SetBool("attack", true);
        ChangeState(State.ATTACK);
        Vector3 aim = m_lastAim;
        float angle = LightingSegment.GetAngle(aim);
        aim = LightingSegment.SetAngle(aim, angle);

        // The decal appears at the part's position at attack start, before any damage is dealt.
        GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnMinigunBlood(_part.transform.position, aim);
    }

    void DealDamage()
    {
        // Uses the part stored by the latest Attack, with distance 0.
        base.Attack(m_partToDamage, 0f);
        ChangeState(State.ATTACK);
		m_progressor.SetVals (m_ammo, m_maxAmmo);
        CreateSleeves();

        //Add Achievment+
        Achievement73.Progress();
        Achievement74.Progress();

        m_animator.SetBool("attack", false);        
    }

    protected override void OnShot(RagdollPart _part, float distance)
    {
        base.OnShot(_part, distance);
		// Once ammo is zero or below, the "empty" animation plays.
		if(m_ammo <= 0){m_animator.SetTrigger("empty"); Achievement75.Progress();}
        WeaponSound.PlayShootgun(_audioSource, 0.9f);
    }

	public override void BuildingMode()
	{
		base.BuildingMode ();
		m_animator.Play ("shotgun_still");
		m_progressor.SetVals (m_maxAmmo, m_maxAmmo);
		for(int i = 0; i < m_arrSleeves.Count; i++) Destroy(m_arrSleeves[i].gameObject);
		m_arrSleeves.Clear();
		for(int i = 0; i < m_arrShootAnim.Count; i++) Destroy(m_arrShootAnim[i].gameObject);
		m_arrShootAnim.Clear ();
		// Clearing a pending end signal and the attack flag keeps a half-finished shot from firing
		// when play resumes.
		m_attackEnded.Reset ();
		m_animator.SetBool ("attack", false);
	}

    // VFX
    private void UpdateShootAnim()
    {
        // The muzzle effect is created before DealDamage, so it appears in the same frame as the
        // hit.
        if( m_attackEnded.IsEnded())
        {
            m_attackEnded.Reset();
            CreateShootAnim();           
            DealDamage();
        }
        // update shoot anim for destroing  after end of particle system
        for (int i = 0; i < m_arrShootAnim.Count; i++)
        {
            // Particle objects stay in the list until they stop playing. Then they are destroyed,
            // and i-- keeps the loop aligned.
            if(!m_arrShootAnim[i].isPlaying)
            {
                Destroy(m_arrShootAnim[i].gameObject);
                m_arrShootAnim.RemoveAt(i);
                i--;
            }
        }

    }

    private void CreateShootAnim()
    {        
        GameObject shoot = Instantiate(m_shoot);        
        // The muzzle point is 1.3 units along the barrel and 0.1 up, in the weapon's local space.
        Vector3 localPosition = new Vector3(1.3f, 0.1f, 0f);
        shoot.transform.position = m_weaponObj.transform.TransformPoint(localPosition);
		m_arrShootAnim.Add (shoot.GetComponent<ParticleSystem> ());
        shoot.transform.localEulerAngles = m_weaponObj.transform.localEulerAngles + transform.localEulerAngles;
        // On the right side, the z angle becomes 180 minus the weapon's angle, so a 30 degree
        // weapon gives a 150 degree flash.
        if (GetComponent<GridElement>().GetMyPlacement() == GridElement.RIGHT)
        {
            shoot.transform.localEulerAngles = new Vector3(shoot.transform.localEulerAngles.x, shoot.transform.localEulerAngles.y, 180.0f - m_weaponObj.transform.localEulerAngles.z);
        }
    }

    // sleeve
    private void CreateSleeves()
    {
        GameObject sleeve = Instantiate(m_sleevePref);
        // The count is checked before Add, so the list never holds more than 50 shells.
        if (m_arrSleeves.Count == m_maxCountOfSleeves)
        {
            Destroy(m_arrSleeves[0]);
            m_arrSleeves.RemoveAt(0);
        }
        m_arrSleeves.Add(sleeve);
        Vector3 localPosition = new Vector3(0.25f, 0.0f, 0.0f);
        sleeve.transform.position = m_weaponObj.transform.TransformPoint(localPosition);
        Rigidbody2D body = sleeve.GetComponent<Rigidbody2D>();
        Vector3 force = Vector3.up;
        // The shell kicks "up" relative to the barrel. On the right it rotates by the negative
        // weapon angle; elsewhere it rotates by the weapon angle plus this object's own angle.
        if (GetComponent<GridElement>().GetMyPlacement() == GridElement.RIGHT)
        {
            force = Quaternion.Euler(0.0f, 0.0f, -m_weaponObj.transform.localEulerAngles.z) * force;
        }
        else
        {
            force = Quaternion.Euler(0.0f, 0.0f, m_weaponObj.transform.localEulerAngles.z + transform.localEulerAngles.z) * force;
        }
        force.Normalize();
        // Scaling by one keeps a unit impulse.
        force *= (1.0f);
        
        body.AddForce(force, ForceMode2D.Impulse);
        // The int overload returns 500 to 999, so every shell spins counterclockwise.
        body.angularVelocity = UnityEngine.Random.Range(500, 1000);
    }
}
