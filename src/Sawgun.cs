/*
 * Runs a weapon that fires spinning projectiles at a chosen ragdoll part. Attack stores the
 * target, switches to the attack state, triggers both animators and plays the shot sound. Update,
 * outside the "build" state, waits for the AttackEnded signal, then spends one ammo and spawns a
 * shuriken pushed toward the stored part. Every spawned shuriken goes into one static list that
 * BuildingMode empties. DealDamage takes a hit part and whether it landed on a wall, and picks the
 * damage path from that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sawgun : BaseWeapon
{
    private const float SUCK_FORCE = 1600;
    
    /// <summary>
    /// Static, so all Sawgun instances share one list, and BuildingMode on any of them destroys
    /// every shuriken in the scene.
    /// </summary>
    private static List<GameObject> m_arrSuriken = new List<GameObject>();
    
    private Animator m_mainAnim;

    private Animator m_railsAnim;

    [SerializeField]
    private GameObject m_suriken;

    private RagdollPart m_ragdollToAttack;

    private SimpleProgressor m_progressor;

    protected override void Start()
    {
        base.Start();
        // Each lookup uses a fixed child name, so renaming a prefab child makes Find return null
        // and the next call throw.
        m_weaponObj = transform.Find("suriken_animation").gameObject;
        m_mainAnim = m_weaponObj.GetComponent<Animator>();
        m_railsAnim = m_weaponObj.transform.Find("suriken_rail").Find("suriken_hot").gameObject.GetComponent<Animator>();
        m_attackEnded = m_weaponObj.GetComponent<AttackEnded>();
        m_progressor = m_weaponObj.transform.Find("progressor").GetComponent<SimpleProgressor>();
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;
        // Level 1 keeps the existing damage; level 2 raises it to 1.3 times base (10 becomes 13).
        // Any other level only stores m_lvl.
        switch (m_lvl)
        {
            case (1):
                {
                    break;
                }
            case (2):
                {
                    m_damage = m_baseDamage * 1.3f;
                    m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
                    break;
                }
        }
		m_grid.SetZonesVisible(true);
    }

	protected override void Attack (RagdollPart _part, float distance)
	{
        // The projectile spawns later, in UpdateEndAttack, and aims at where this part is at that
        // moment.
        m_ragdollToAttack = _part;
        ChangeState (State.ATTACK);
		m_mainAnim.SetTrigger("attack");
		m_railsAnim.SetTrigger ("attack");
        // Shows ammo before the decrement that follows the animation's end.
        m_progressor.SetVals(m_ammo, m_maxAmmo);
        WeaponSound.PlayShurikenGunShoot(_audioSource, 1.0f);
    }
    protected override void Update()
    {
        base.Update();
        if(Game.state == "build") return;
        UpdateEndAttack();
    }

	public override void BuildingMode()
	{
		base.BuildingMode ();
		for(int i = 0; i < m_arrSuriken.Count; i++)Destroy(m_arrSuriken[i]);
		m_arrSuriken.Clear();
		m_mainAnim.Play("suriken_still");
		m_railsAnim.Play("suriken_hot_away");
        m_progressor.SetVals(1, 1);
    }
    
    private void UpdateEndAttack()
    {
        // Reset right away so the same end signal fires exactly one shuriken.
        if( m_attackEnded.IsEnded())
        {
            m_attackEnded.Reset();
            m_ammo--;
            CreateSuriken();
        }
    }

    private void CreateSuriken()
    {
        GameObject suriken = Instantiate(m_suriken);
        Suriken surikenSc = suriken.GetComponent<Suriken>();
        surikenSc.Init(m_lvl);
        suriken.name = "suriken";
        Vector3 localPosition = new Vector3(0.8f, 0.0f, 0.0f);
        Vector3 worldPosition = m_weaponObj.transform.TransformPoint(localPosition);
        // Each new shuriken sits 0.001 lower on z than the previous one, so overlapping shurikens
        // never share a depth.
        if (m_arrSuriken.Count > 0)
        {
            worldPosition.z = m_arrSuriken[m_arrSuriken.Count - 1].transform.position.z - 0.001f;
        }
        suriken.transform.position = worldPosition;
        // Only x and y count. After normalizing, the push is always SUCK_FORCE: a target 3 right
        // and 4 up gives (0.6, 0.8) times 1600, which is (960, 1280).
        Vector2 way = new Vector2(m_ragdollToAttack.GetPosition().x - suriken.transform.position.x,
            m_ragdollToAttack.GetPosition().y - suriken.transform.position.y);
        way.Normalize();
        
		surikenSc.SetSawgun(this);
        suriken.GetComponent<Rigidbody2D>().AddForce(way * SUCK_FORCE);// move suriken
        // The int overload returns -2000 to -1001, so every shuriken spins clockwise.
        suriken.GetComponent<Rigidbody2D>().angularVelocity = UnityEngine.Random.Range(-2000, -1000);//rotate suriken
        m_arrSuriken.Add(suriken);
    }

    public void DealDamage(RagdollPart _part, bool _onWall)
    {
        // A wall hit deals a third of m_damage straight to the ragdoll. Any other hit goes through
        // the base attack and gives back one ammo.
        if (_onWall)
        {
            m_ragdoll.DealDamage(_part.GetPartType(), m_damage / 3, m_gridElement.GetWeaponType(), Ragdoll.UP_DAMAGE_AIM, false, this.gameObject);
            Achievement67.Progress();
            
        }
        else
        {
            base.Attack(_part, 0f);
            ChangeState(State.ATTACK);
            m_ammo++;
            Achievement66.Progress();
        }
    }
}
