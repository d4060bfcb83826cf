/*
 * A charging cannon. Start caches its animators, its two particle effects, the ray and the circle
 * progressor. Each frame, Update passes the charge percentage to four animators and returns from
 * SHOT to ATTACK once the attack animation ends. It also plays the cooler particles once, shortly
 * after start. OnShot fires the ray and its effects, while Attack deals the damage through Shot,
 * sprays blood and reports achievements. The two Reset overrides put the animators back for play
 * or building mode.
 */
using UnityEngine;

public class Gun : BaseWeapon {
  private Animator m_animator;
  private Animator m_coolerAnimator;
  private Animator m_heartHolderAnimator;
  private Animator m_heartAnimator;
  private Animator m_stingAnimator;

  /// <summary>
  /// A countdown in seconds. Update sets it to -1 once it passes zero, so the cooler particles
  /// start only once.
  /// </summary>
  private float m_delayParticleSystemPlay = 0.05f;


  private ParticleSystem m_shotEffect;
  private ParticleSystem m_shotHit;
  private Gun_ray m_ray;
  private DecalManager m_bloodManager;
  private CircleProgressor m_progressor;

  /// <summary>
  /// The default progressor layer and sorting order that ResetProgressorLayer restores.
  /// </summary>
  private string m_progressorLayer = "Weapons1Front";
  private int m_progressorOrderInLayer = 171;

  protected override void Start() {
    base.Start();
    m_weaponObj = gameObject.transform.Find("cannon_weapon").gameObject;
    m_attackEnded = m_weaponObj.GetComponent<AttackEnded>();
    m_animator = m_weaponObj.GetComponent<Animator>();
    m_coolerAnimator = m_weaponObj.transform.Find("cannon_cooler").GetComponent<Animator>();
    m_heartHolderAnimator = m_weaponObj.transform.Find("cannon_heart_holder").GetComponent<Animator>();
    m_heartAnimator = m_weaponObj.transform.Find("cannon_heart_holder").Find("cannon_heart").GetComponent<Animator>();
    m_stingAnimator = m_weaponObj.transform.Find("cannon_sting_holder").GetComponent<Animator>();

    m_shotEffect = m_weaponObj.transform.Find("laser_effect").Find("big light").GetComponent<ParticleSystem>();

    m_shotHit = m_weaponObj.transform.Find("big light").GetComponent<ParticleSystem>();
    m_shotEffect.Stop();
    m_shotHit.Stop();

    m_ray = m_weaponObj.transform.Find("gun_ray").GetComponent<Gun_ray>();
    m_progressor = m_weaponObj.transform.Find("circle_progressor").GetComponent<CircleProgressor>();
    m_heartHolderAnimator.SetTrigger("start_rotate");
    m_bloodManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();

    ResetProgressorLayer();
  }

  public override void InitLevel(int lvl) {
    m_lvl = lvl;
    switch(m_lvl) {
    case 1:
      break;
    case 2:
      // Level 2 deals half again the base damage. For example, a base of 10 gives 15.
      m_damage = m_baseDamage * 1.5f;
      m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
      break;
    }
    m_grid.SetZonesVisible(true, false);
  }

  protected override void FixedUpdate() {
    base.FixedUpdate();
  }

  protected override void Update() {
    base.Update();

    if(m_attackEnded.IsEnded() && m_state == State.SHOT) {
      // The flag is cleared before the state changes so the transition happens once per finished
      // attack animation.
      m_attackEnded.Reset();
      m_heartHolderAnimator.SetBool("rotate", true);
      ChangeState(State.ATTACK);
    }

    // The END state freezes the charge animations at their last value.
    if(m_state != State.END) {
      float prc_val = GetChardgePrc();
      m_animator.SetFloat("anim_progress", prc_val);
      m_coolerAnimator.SetFloat("anim_progress", prc_val);
      m_stingAnimator.SetFloat("anim_progress", prc_val);
      m_heartAnimator.SetFloat("anim_progress", prc_val);
    }

    if(m_delayParticleSystemPlay >= 0f) {
      m_delayParticleSystemPlay -= Time.deltaTime;
      if(m_delayParticleSystemPlay < 0) {
        m_delayParticleSystemPlay = -1;
        m_weaponObj.transform.Find("cannon_cooler").Find("Particle System").gameObject.GetComponent<ParticleSystem>().Play();
      }
    }
  }

  protected override float Follow(RagdollPart _part) {
    return FollowAsFireWeapon(_part);
  }

  protected override void ResetForPlayMode() {
    m_heartHolderAnimator.SetBool("rotate", true);
  }

  protected override void ResetForBuildingMode() {
    m_animator.Play("cannon_charging");
    m_animator.SetFloat("anim_progress", 0);
    m_coolerAnimator.SetFloat("anim_progress", 0);
    m_heartHolderAnimator.SetBool("rotate", false);
    m_stingAnimator.SetFloat("anim_progress", 0);
    m_heartAnimator.SetFloat("anim_progress", 0);
    m_animator.SetBool("reloaded", false);
    // Undoes the "fatality" layer that Attack may set when the ragdoll dies.
    if(m_ray.gameObject.layer != LayerMask.NameToLayer("weapon")) {
      Functions.ChangeLayer(m_ray.gameObject, "weapon");
    }
    m_progressor.SetVals(m_maxAmmo, m_maxAmmo);
  }

  protected override void Attack(RagdollPart _part, float distance) {
    // The hit flash sits 0.85 past the hit distance along the cannon's local x axis.
    m_shotHit.transform.localPosition = new Vector3(distance + 0.85f, 0, 0);
    // Distance is scaled by 100/128 before Shot, so a distance of 2.56 becomes 2.
    Shot(_part, distance * 100 / 128, true);
    Achievement19.Progress();
    m_progressor.SetVals(m_ammo, m_maxAmmo);
    Vector3 aim = m_lastAim;
    float target_angle = LightingSegment.GetAngle(aim);
    aim = LightingSegment.SetAngle(aim, target_angle);

    // Achievement17 counts only LEFT and RIGHT placements.
    if(m_gridElement.GetMyPlacement() == GridElement.LEFT || m_gridElement.GetMyPlacement() == GridElement.RIGHT) {
      Achievement17.Progress(m_gridElement.GetMyPlacement());
    }
    m_bloodManager.SpawnAllBlood(_part.transform.position, aim, 1.5f, true, true);
    if(m_ragdoll.isDead()) {
      Functions.ChangeLayer(m_ray.gameObject, "fatality");
    }
  }

  protected override void OnShot(RagdollPart _part, float distance) {
    m_ray.Reset(distance);
    m_shotEffect.Play();
    m_shotHit.Play();
    m_animator.SetTrigger("need_attack");
    m_heartHolderAnimator.SetBool("rotate", false);
    SoundManager.PlaySoundWeapon(_audioSource, WeaponSoundType.LASER_SHOOT, 1.0f, true); // звук выстрела
    // The last round counts for Achievement34 only when the cannon is a direct child of the grid
    // block.
    if(m_ammo == 0 && m_grid.GetBlock() != null) {
      if(gameObject.transform.parent == m_grid.GetBlock().transform) {
        Achievement34.Progress(m_gridElement.GetWeaponType());
      }
    }
  }

  public override void SetProgressorColorMoreAmmo() {
    m_progressor.SetBarColorMoreAmmo();
  }

  public override void SetProgressorColorGreen() {
    m_progressor.SetGreenBarColor();
  }

  public void StopAnim() {
    m_ray.PauseAnim();
  }

  public void PlayAnim() {
    m_ray.ResetAnim();
  }

  public void RayReset(float _dist) {
    m_ray.Reset(_dist);
  }

  public override void SetProgressorLayer(string _layerName) {
    base.SetProgressorLayer(_layerName);
    // On the "Weapons1Front" layer the +100 sorting order draws it above the weapons there.
    if(_layerName == "Weapons1Front") {
      gameObject.transform.Find("cannon_weapon").Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer + 100);
    } else {
      // With the base order of 171, this gives 171 on other layers, while the branch above gives
      // 271.
      gameObject.transform.Find("cannon_weapon").Find("circle_progressor").GetComponent<CircleProgressor>().SetLayer(_layerName, m_progressorOrderInLayer);
    }
  }

  public override void ResetProgressorLayer() {
    base.ResetProgressorLayer();
    // While the weapon is held by the mouse, the progressor keeps its current layer.
    if(m_isInMouse) {
      return;
    }
    m_progressor.SetLayer(m_progressorLayer, m_progressorOrderInLayer);
  }
}
