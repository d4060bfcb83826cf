/*
 * Runs a laser weapon whose damage arrives through its LaserRay. The overridden Attack only
 * switches the ray on. Each frame the ray raycasts and, on touching a player, calls TryAttack,
 * which applies BaseWeapon's own Attack only while the weapon is in the attack state. OnShot and
 * StopAttaking pair up to start and stop the idle sound and the Achievement82 tally once per
 * attack run.
 */
using UnityEngine;
using UnityEngine.Audio;

public class LaserGun : BaseWeapon
{
    private SimpleProgressor m_progressor;
    private Animator m_anim;
    private LaserRay m_ray;
    private bool m_canAttack = false;
    private bool m_inAttack = false; // needed for achievemnt 82

    protected override void Start()
    {
        base.Start();
        
		m_weaponObj = transform.Find("laser_anim").gameObject;
		m_ray = m_weaponObj.transform.Find("laser_ray").GetComponent<LaserRay>();
        // Gives the ray a back reference so its hits can call TryAttack.
        m_ray.Init(this);

		StopParticles();

		m_anim = m_weaponObj.GetComponent<Animator>();
        m_progressor = transform.Find("laser_anim").Find("progressor").GetComponent<SimpleProgressor>();
    }

    public override void InitLevel(int lvl)
    {
        m_lvl = lvl;

        switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                // Level 2 scales radius by 1.4 and damage by 1.3 from their base values, so
                // repeated calls don't compound; for example, a base radius of 5 gives 7.
                m_attackRadius = m_baseAttackRadius * 1.4f;
                m_damage = m_baseDamage * 1.3f;
                m_radiusRenderer.m_radius1 = m_attackRadius;
                m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
                break;
        }

        // Runs for every level, level 1 included.
        m_grid.SetZonesVisible(true, false);
    }

    protected override void FixedUpdate()
    {
        // The progressor shows remaining ammo before the base step runs.
        m_progressor.SetVals(m_ammo, m_maxAmmo);

        base.FixedUpdate();
    }

	private void StopParticles()
	{
		
	}

	protected override float Follow(RagdollPart _part)
    {
        return FollowAsFireWeapon(_part);
    }

    protected override void Attack(RagdollPart _part, float distance)
    {
        m_ray.TurnOn();

        Achievement87.LaserOn();
        Achievement81.Start();
    }

    public void TryAttack(RagdollPart _part, float distance)
    {
        if (m_state == Const.WEAPON_ATTAK)
        {
            m_canAttack = false;
            // Calls BaseWeapon's Attack, skipping this class's override, which would only turn the
            // ray on again.
            base.Attack(_part, distance);
        }
    }

    protected override void OnShot(RagdollPart _part, float distance)
    {
        m_anim.SetBool("need_attack", true);
        ChangeState(Const.WEAPON_SHOT);

        // m_inAttack makes the sound and the Achievement82 registration happen once per run;
        // StopAttaking undoes both.
        if (!m_inAttack)
        {
            SetActiveIdleSound(true);
            Achievement82.AddLaser(m_gridElement.GetMyPlacement());
        }
        m_inAttack = true;

		// achievement 34
		if (m_ammo == 0 && m_grid.GetBlock() && gameObject.transform.parent == m_grid.GetBlock().transform)
		{
			// Counts only when ammo is spent and the gun sits directly under the grid's block.
			Achievement34.Progress(m_gridElement.GetWeaponType());
		}
    }

    protected override void StopAttaking()
    {
        if (m_inAttack)
        {
            Achievement82.RemoveLaser(m_gridElement.GetMyPlacement());
            SetActiveIdleSound(false);
        }
        m_inAttack = false;

		base.StopAttaking();

		StopParticles();

        // The ray and its animation flag go off after the base stop.
        m_ray.TurnOff();
        m_anim.SetBool("need_attack", false);
    }

	protected override void ResetForBuildingMode()
	{
		StopParticles();

		m_anim.SetBool("need_attack", false);
        m_ray.TurnOff();
        SetActiveIdleSound(false);
    }

    public void SetActiveIdleSound(bool value)
    {
        if (value)
        {
            if (_audioSource != null)
            {
                SoundManager.SetIdleSound(_audioSource, WeaponSoundType.LASER_IDLE, 0.7f);
            }
        }
        else
        {
            // Stops only when a source exists and is playing.
            if (_audioSource != null && _audioSource.isPlaying)
            {
                _audioSource.Stop();
            }
        }
    }
}
