/*
 * A weapon that turns on zero gravity. When its sensor reports a living ragdoll part and ammo
 * remains, Trigger fires one shot, calls Game.ZeroG and starts a timer. Update counts that timer
 * and calls Game.ReduceZeroG once m_maxActiveTime is exceeded. While the effect is active, further
 * triggers are ignored. The m_inAttack flag makes the start and end sounds play once per
 * activation. The circle progressor shows the ammo left.
 */
using System;
using UnityEngine;
 
public class ZeroGravity : BaseWeapon {
    public float m_maxActiveTime = 3.0f;
    private Animator m_anim;
    private float m_currActiveTime;
    private bool m_active;
    private Game m_game;
    private ZeroGSensor m_sensor;

    private CircleProgressor m_progressor;
    private String m_progressorLayer = "Weapons1Back";
    private int m_progressorOrderInLayer = 21;

    private bool m_inAttack;
    private bool _fakeIdlePlay;
    

    protected override void Start() {
        m_game = Game.instance;
        if (m_game == null) {
            // Falls back to finding the object named Game when the static instance is not yet set.
            m_game = GameObject.Find("Game").GetComponent<Game>();
        } 
        m_anim = transform.Find("gravity_move").GetComponent<Animator>();
        m_sensor = transform.Find("sensor").GetComponent<ZeroGSensor>();
        // The sensor is handed this weapon before the base start runs.
        m_sensor.Init(this);

        m_progressor = transform.Find("circle_progressor").GetComponent<CircleProgressor>();
        ResetProgressorLayer();

        base.Start();
        // Set after base.Start, so any value base.Start assigns is overwritten.
        m_needFollowRagdollParts = false;
    }

	/// <summary>
	/// Level 2 doubles the ammo multiplier; level 1 and any other level leave it unchanged.
	/// </summary>
	public override void InitLevel(int lvl)
	{
		m_lvl = lvl;
		switch (m_lvl)
        {
            case 1:
                break;
            case 2:
                m_maxAmmoMultipler = 2.0f;
                break;
        }
	}
	
    void Update() {
        if (m_active) {
            m_currActiveTime += Time.deltaTime;
            // The comparison is strict, so with the default 3 seconds the effect ends on the first
            // frame after the total passes 3.0.
            if (m_currActiveTime > m_maxActiveTime) {
                m_active = false;
                ChangeState(State.ATTACK);
                m_game.ReduceZeroG();
                m_anim.SetBool("activated", false);
                if (m_inAttack) {
                    SetActiveIdleSound(false);
                }
                m_inAttack = false;
            }
        }
    }

    public void SetActiveIdleSound(bool value) {
        if (value) {
            if (_audioSource != null) {
                // _fakeIdlePlay records that the start sound played, so the end sound is played
                // only after a start.
                _fakeIdlePlay = true;
                SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.GRAVITY_NULL_START, 0.8f, true);
            }
        } else if (_audioSource != null && _fakeIdlePlay){
            _fakeIdlePlay = false;
            SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.GRAVITY_NULL_END, 0.8f, true);
        }
    }

    /// <summary>
    /// Left empty; this weapon acts through Trigger instead of per-attack damage.
    /// </summary>
    protected override void Attack(RagdollPart _part, float distance) {
    }

    public void Trigger(RagdollPart _part) {
        
        // A dead part, an effect already running or zero ammo makes the trigger do nothing.
        if (!_part.isDead && 
            m_active == false &&
            m_ammo > 0) {
            
            Shot(_part, 0,true);
            m_active = true;
            m_currActiveTime = 0;
            m_game.ZeroG();
            m_anim.SetBool("activated", true);
            Achievement109.Progress();
            // Runs after Shot, so the circle takes m_ammo as Shot leaves it.
            m_progressor.SetVals(m_ammo, m_maxAmmo);
            Achievement78.Progress(m_gridElement.GetWeaponType());
            if (!m_inAttack) {
                SetActiveIdleSound(true);
            }
            // Set after the sound check, so a second activation inside one attack does not replay
            // the start sound.
            m_inAttack = true;

        }
    }

    /// <summary>
    /// Returns the weapon to an idle, fully charged display for building, playing the end sound if
    /// an activation was under way.
    /// </summary>
    protected override void ResetForBuildingMode() {
        m_active = false;
        m_anim.SetBool("activated", false);
        m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
        if (m_inAttack) {
            SetActiveIdleSound(false);
        }
        m_inAttack = false;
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
