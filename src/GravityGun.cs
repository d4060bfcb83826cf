/*
 * A beam weapon that holds the ragdoll while it fires. Each shot enters the attack state, shows
 * the wave visuals and damages every living part of the ragdoll. StartAttack and StopAttack are
 * guarded by m_isAttacking: the first sets drag 0.3 and zero gravity on the parts and marks the
 * ragdoll as held. The second unmarks the ragdoll and restores normal physics only if it is no
 * longer held or in zero-g. A separate flag, m_inAttack, makes the idle sound start once per burst
 * and stop once when the burst ends. Building mode turns all of this off and refills the
 * progressor display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GravityGun : BaseWeapon {
  [Space(10f)]
  private Animator m_wave; // анимация волны через гравупушку.
  private Animator m_anim;
  private bool m_isAttacking;
  [SerializeField]
  private float m_speed = 1f; // скорость захваченного объекта
  [SerializeField]
  private float m_offset = 1f; // коефициент на сколько оббьект будет притягиваться к оружию.
  /// <summary>
  /// Filled once by CreateTriangles and reused for every rebuild of the beam mesh.
  /// </summary>
  private int[] m_triangles = new int[6]; // массив индексов треугольников меша луча
  private Vector3[] m_vertices = new Vector3[4];
  private SimpleProgressor m_progressor;
  private GameObject m_ray;
  private Vector3 m_direction = new Vector3();
  private Mesh m_mesh;
  private GameObject m_ragdollBody;
  /// <summary>
  /// Read from the first wave sprite at Start and used as the visible alpha for all four waves.
  /// </summary>
  private float m_maxAlpha;
  private List<GameObject> m_arrWaves = new List<GameObject>();
  private IEnumerator m_corStopAttack;
  private IEnumerator m_corStartAttack;
  public float m_allPartsDamage = 1f;
  /// <summary>
  /// True between the first shot of a burst and StopAttaking or BuildingMode.
  /// </summary>
  private bool m_inAttack;  

  protected override void Start() {
    base.Start();
    m_weaponObj = gameObject.transform.Find("gravity_gun_animation").gameObject;
    m_anim = m_weaponObj.GetComponent<Animator>();
    m_progressor = m_weaponObj.transform.Find("progressor").GetComponent<SimpleProgressor>();
    m_ray = m_weaponObj.transform.Find("ray").gameObject;

    m_mesh = m_ray.GetComponent<MeshFilter>().mesh;
    m_progressor.SetVals(1, 1);
    CreateTriangles();

    m_targetId = RagdollPart.T_BODY_0;
    m_wave = transform.Find("gravity_gun_animation").Find("gravity_wave_new").Find("gravity_wav_animation").gameObject.GetComponent<Animator>();
    m_arrWaves.Add(m_wave.transform.Find("gravity_wav").gameObject);
    m_arrWaves.Add(m_wave.transform.Find("gravity_wav (1)").gameObject);
    m_arrWaves.Add(m_wave.transform.Find("gravity_wav (2)").gameObject);
    m_arrWaves.Add(m_wave.transform.Find("gravity_wav (3)").gameObject);
    m_maxAlpha = m_arrWaves[0].GetComponent<SpriteRenderer>().color.a;
  }

  public override void InitLevel(int lvl) {
    m_lvl = lvl;
    // Level 2 raises max ammo by half and sets secondary placement. Other levels keep the
    // defaults.
    switch(m_lvl) {
    case 1:
      break;
    case 2:
      m_maxAmmoMultipler = 1.5f;
      m_gridElement.SetMyPlacementMode(Const.PLACEMENT_SECONDARY);
      break;
    }
    m_grid.SetZonesVisible(true, false);
  }

  protected override void Update() {
    // Skips all base weapon logic while the game is in the "build" state.
    if(Game.state == "build") {
      return;
    }
    base.Update();
  }

  protected override void FixedUpdate() {
    base.FixedUpdate();
    UpdateDragRagdoll();    
  }

  private void UpdateDragRagdoll() {
    if(m_isAttacking) {
    }
  }

  private void CreateTriangles() {
    // The quad is split into two triangles, 0-1-2 and 0-2-3, over the four vertices set in
    // UpdateCreateRay.
    m_triangles[0] = 0;
    m_triangles[1] = 1;
    m_triangles[2] = 2;
    m_triangles[3] = 0;
    m_triangles[4] = 2;
    m_triangles[5] = 3;
  }

  private void UpdateCreateRay() {
    if(!m_isAttacking) {
      return;
    }
    m_mesh.Clear();
    // Needs m_ragdollBody, which PlayMode assigns.
    m_direction = m_ragdollBody.transform.position - m_weaponObj.transform.position;
    float _distance = m_direction.magnitude;
    // The beam is a 0.2-high strip from the weapon origin along local x. For a distance of 3, the
    // vertices are (0,±0.1) and (3,±0.1).
    m_vertices[0] = new Vector3(0, -0.1f, 0);
    m_vertices[1] = new Vector3(0, 0.1f, 0);
    m_vertices[2] = new Vector3(_distance, 0.1f, 0);
    m_vertices[3] = new Vector3(_distance, -0.1f, 0);
    m_mesh.vertices = m_vertices;
    m_mesh.triangles = m_triangles;
  }

  protected override void Attack(RagdollPart _part, float distance) {
    base.Attack(_part, distance);
    Vector3 aim = m_lastAim;
    // The aim is passed through its angle before it is used as the blood direction.
    float target_angle = LightingSegment.GetAngle(aim);
    aim = LightingSegment.SetAngle(aim, target_angle);
    GameObject.Find("DecalManager").GetComponent<DecalManager>().SpawnMinigunBlood(_part.transform.position, aim);
  }

  protected override void OnShot(RagdollPart _part, float distance) {
    base.OnShot(_part, distance);
    // StartAttack does nothing on repeated shots, so only the first shot of a burst triggers the
    // animation and physics change.
    ChangeState(State.ATTACK);
    m_progressor.SetVals(m_ammo, m_maxAmmo);
    StartAttack();
    ShowWave(true);    
    if (!m_inAttack) {
      SetActiveIdleSound(true); 
    }
    m_inAttack = true;
    // Each shot damages every living part of the ragdoll, not only the part that was hit.
    _part.GetRagdoll().AllAlivePartsTakeDamage(m_allPartsDamage, m_gridElement.GetWeaponType(), new Vector2(), gameObject);
  }

  protected override void StopAttaking() {
    base.StopAttaking();
    // In build mode, only the base stop runs. BuildingMode handles its own cleanup.
    if(Game.state == "build") {
      return;
    }
    StopAttack();
    ShowWave(false);
    if (m_inAttack) {
      SetActiveIdleSound(false);
    }
    m_inAttack = false;    
  }
  
  public void SetActiveIdleSound(bool value) {
    if (value) {
      // звук работы
      if (_audioSource != null) {
        SoundManager.SetIdleSound(_audioSource, WeaponSoundType.GRAVITY_IDLE, 1.0f, true, 1.0f);
      }
    } else {
      // стоп звук
      if (_audioSource != null) {
        // Stops only a source that is playing. A missing source is ignored in both branches.
        if (_audioSource.isPlaying) {
          _audioSource.Stop();
        }
      }
    }
  }

  private void StartAttack() {
    if(!m_isAttacking) {
      m_isAttacking = true;
      m_anim.SetTrigger("attack");
      m_ray.SetActive(true);
      for (int i = 0; i < m_ragdollParts.Count; i++) {
        // Drag 0.3 and zero gravity keep the parts floating while they are held. StopAttack undoes
        // this.
        m_ragdollParts[i].rigidbody.drag = 0.3f;
        m_ragdollParts[i].rigidbody.gravityScale = 0f;
      }
      if (m_ragdollParts.Count > 0) {
        m_ragdollParts[0].GetRagdoll().SetInGravityGun();
      }    // анимация
      m_wave.SetBool("isWork", true);
      // Cancels a pending delayed stop so it cannot end the attack that just started.
      if(m_corStopAttack != null) {
        StopCoroutine(m_corStopAttack);
        m_corStopAttack = null;
      }
    }
  }
  
  private void StopAttack() {
    if(m_isAttacking) {
      m_isAttacking = false;
      m_anim.SetTrigger("stopAttack");
      m_ray.SetActive(false);
      if (m_ragdollParts.Count > 0) {
        // The ragdoll is unmarked first, so the check below sees its state after this gun lets go.
        m_ragdollParts[0].GetRagdoll().OutGravityGun();
        // Gravity and drag go back to normal only if nothing else, such as a zero-g zone, still
        // holds the ragdoll.
        if (!m_ragdollParts[0].GetRagdoll().GetInZeroG() && !m_ragdollParts[0].GetRagdoll().GetInGravityGun()) {
          for (int i = 0; i < m_ragdollParts.Count; i++) {
            m_ragdollParts[i].rigidbody.drag = 0f;
            m_ragdollParts[i].rigidbody.gravityScale = 1f;
          }
        }        
      }
      // анимация
      m_wave.SetBool("isWork", false);
      if(m_corStartAttack != null) {
        StopCoroutine(m_corStartAttack);
        m_corStartAttack = null;
      }
    }
  }

  private void ShowWave(bool _val) {
    Color _color = new Color();
    ParticleSystem _particles = null;
    m_wave.GetComponent<Animator>().enabled = _val;
    for(int i = 0; i < m_arrWaves.Count; i++) {
      _color = m_arrWaves[i].GetComponent<SpriteRenderer>().color;
      if(_val) {
        // Showing sets alpha to the value captured in Start. Hiding sets it to 0, so the sprites
        // stay active but invisible.
        _color.a = m_maxAlpha;
      } else {
        _color.a = 0f;
      }
      m_arrWaves[i].GetComponent<SpriteRenderer>().color = _color;
      for(int j = 0; j < m_arrWaves[i].transform.childCount; j++) {
        _particles = m_arrWaves[i].transform.GetChild(j).GetComponent<ParticleSystem>();
        // Only children named "top" or "bot" are switched on or off. Particle children are played
        // or stopped only when their state differs.
        if(m_arrWaves[i].transform.GetChild(j).gameObject.name == "top" || m_arrWaves[i].transform.GetChild(j).gameObject.name == "bot") {
          m_arrWaves[i].transform.GetChild(j).gameObject.SetActive(_val);
        }
        if(_particles != null) {
          if(_val) {
            if(!_particles.isPlaying) {
              m_arrWaves[i].transform.GetChild(j).GetComponent<ParticleSystem>().Play();
            }
          } else {
            if(_particles.isPlaying) {
              m_arrWaves[i].transform.GetChild(j).GetComponent<ParticleSystem>().Stop();
            }
          }
        }
      }
    }
  }
  
  public override void BuildingMode() {
    base.BuildingMode();
    StopAttack();
    // Shows the progressor as full while building.
    m_progressor.SetVals(1, 1);
    ShowWave(false);
    SetActiveIdleSound(false);
    m_inAttack = false;
    if(m_corStopAttack != null) {
      StopCoroutine(m_corStopAttack);
    }
  }

  public override void PlayMode() {
    base.PlayMode();
    m_weaponObj.transform.Find("gravity_wave_new").gameObject.SetActive(true);
    // The ragdoll body is looked up only once and then kept for later play sessions.
    if(m_ragdollBody == null) {
      m_ragdollBody = GameObject.Find("ragdoll").GetComponent<Ragdoll>().mainBody.gameObject;
    }
  }

  private IEnumerator WaitStopAttack() {
    yield return new WaitForSeconds(0f);
    StopAttack();
  }

  private IEnumerator WaitStartAttack() {
    yield return new WaitForSeconds(0f);
    StartAttack();
  }
}
