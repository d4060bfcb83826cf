/*
 * A frost gun weapon. PlayMode creates a fresh Shoot coroutine. OnShot turns on the frost
 * animation, the particles, the idle sound and the progress circle, and StopAttaking turns them
 * off. BuildingMode resets all of these and refills the circle. Shoot fires one ice bullet per
 * entry in m_arrGun every m_attackDelay seconds and sets m_ammo to what remains. Each bullet's
 * IceCollision is given this gun, which DealDamage uses to apply hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class icegun : BaseWeapon
{
    [Space(10)]
    [SerializeField] private GameObject m_iceBulletPref;

    private ParticleSystem m_frost0;

    private List<GameObject> m_arrGun = new List<GameObject>();
    private List<GameObject> m_arrBullets = new List<GameObject>();

    /// <summary>
    /// Holds the Shoot iterator; creating it in PlayMode does not run any of its body.
    /// </summary>
    private IEnumerator m_shootFunc;

    private Animator _animatorFrost;

    /// <summary>
    /// True from the first OnShot until the next stop, so the idle sound starts once and the stop
    /// sounds play once.
    /// </summary>
    private bool m_inAttack;

    private CircleProgressor m_progressor;
    private string m_progressorLayer = "Weapons1Back";
    private int m_progressorOrderInLayer = 21;
    
    protected override void Start()
    {
        base.Start();
        // Assigned after base.Start, so this frost animation object replaces whatever base.Start
        // set.
        m_weaponObj = gameObject.transform.Find("frost_gun_animation").gameObject;
        m_frost0 = transform.Find("frost_gun_animation").Find("frost_animation").Find("frost_particles").GetComponent<ParticleSystem>();
        m_progressor = transform.Find("circle_progressor").GetComponent<CircleProgressor>();
        ResetProgressorLayer();

        _animatorFrost = transform.Find("frost_gun_animation").Find("frost_animation").gameObject.GetComponent<Animator>();

        // The gun starts with the frost animation and the particles off.
        Work(false);
        m_frost0.Stop();
    }

	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                // Level 2 raises the ammo multiplier to 1.3; other levels keep it as it is.
                m_maxAmmoMultipler = 1.3f;
                break;
        }
	}
	
    public override void PlayMode()
    {
        base.PlayMode();
        m_shootFunc = Shoot();
    }
    public override void BuildingMode()
    {
        base.BuildingMode();
        Work(false);
        // Building mode shows the circle as full again.
        m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
        if (m_inAttack) {
            SetActiveIdleSound(false);
        }
        m_inAttack = false;
    }

    private void Work(bool _val )
    {
        if (_val) {
            _animatorFrost.SetBool("attack", true);
        } else {
            _animatorFrost.SetBool("attack", false);
        }

        ParticlesOn(_val);
    }

    public void SetActiveIdleSound(bool value) {
        if (value) {
            if (_audioSource != null) {
                SoundManager.SetIdleSound(_audioSource, WeaponSoundType.ICEGUN_IDLE, 1.0f, true);
            }
        } else if (_audioSource != null && _audioSource.isPlaying) {
            _audioSource.Stop();
             SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.ICEGUN_NO_AMMO, 0.2f, true);
        }
    }

    private void ParticlesOn(bool _val)
    {
            // Play is called only when stopped and Stop only when playing, so repeated calls with
            // the same value change nothing.
            if (_val)
            {
                if (m_frost0.isStopped) {
                    m_frost0.Play();
                }                
            }
            else
            {
                if (m_frost0.isPlaying) {
                    m_frost0.Stop();
                }                    
            }
    }

    protected override void OnShot(RagdollPart _part, float distance)
    {
        base.OnShot(_part,distance);
        Work(true);
        // The circle shows m_ammo as base.OnShot leaves it.
        m_progressor.SetVals(m_ammo, m_maxAmmo);
        ChangeState(State.ATTACK);
        // The idle sound starts only on the first shot of an attack; later shots only refresh the
        // animation and the circle.
        if (!m_inAttack) {
            SetActiveIdleSound(true);
        }
        m_inAttack = true;
    }

    protected override void StopAttaking()
    {
        base.StopAttaking();
        Work(false);
        if (m_inAttack) {
            SetActiveIdleSound(false);
        }
        m_inAttack = false;
    }

    /// <summary>
    /// An ice bullet hit a part. Shoot spent the bullet's ammo when it fired, so the one the shot
    /// takes is given back, as Sawgun does for its blades.
    /// </summary>
    public void DealDamage(RagdollPart _part)
    {
        Attack(_part, 0f);
        m_ammo++;
    }

    private IEnumerator Shoot() {  
                 
	    // With m_maxAmmo 5, the five volleys set m_ammo to 4, 3, 2, 1 and 0, and each volley fires
	    // one bullet per gun.
	    for (int i = 0; i < m_maxAmmo; ++i) {
            m_ammo = m_maxAmmo - (i+1);
            for (int j = 0; j < m_arrGun.Count; j++)
            {
                m_arrGun[j].GetComponent<Animator>().SetTrigger("attack");

                GameObject newBullet = Instantiate(m_iceBulletPref);
                // Transforming the zero vector gives the gun parent's world position, where the
                // bullet spawns.
                newBullet.transform.position = m_arrGun[j].transform.parent.TransformPoint(new Vector3());
                Vector3 angles = m_arrGun[j].transform.parent.localEulerAngles;
                // The bullet is turned 90 degrees past the parent's local z angle.
                angles.z += 90.0f;
                if (angles.z < 0.0f)
                    angles.z += 360.0f;
                newBullet.transform.eulerAngles = angles;
                // Rotating Vector3.right by that angle about z gives the flight direction. A
                // parent at z 0 gives 90 degrees, direction (0, 1) and an upward impulse of 10.
                Vector3 unitVec = Quaternion.AngleAxis(angles.z, Vector3.forward) * Vector3.right;
                newBullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(unitVec.normalized.x * 10, unitVec.normalized.y * 10), ForceMode2D.Impulse);
                newBullet.GetComponent<IceCollision>().SetGun(this);
                // Each fired bullet is kept in m_arrBullets.
                m_arrBullets.Add(newBullet);
            }
            // This wait sets the pause between volleys.
            yield return new WaitForSeconds(m_attackDelay);
        }
    }

    protected override void HideWeapon()
    {
        // Hiding only switches to State.HIDE and does not call the base version.
        ChangeState(State.HIDE);
    }

    public override void SetProgressorLayer(string _layerName) {
        base.SetProgressorLayer(_layerName);
        // Looks up circle_progressor again instead of using m_progressor, so it also works before
        // Start has assigned that field.
        transform.Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);
    }

    public override void ResetProgressorLayer() {
        base.ResetProgressorLayer();
        // While m_isInMouse is set, the layer is left as it is.
        if (m_isInMouse) {
            return;
        }
        m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
    }
}
