/*
 * Controls one grenade that bounces off scenery and explodes on its first contact with a live
 * ragdoll part. A level 2 weapon lets each bounce raise the grenade's level, which can upgrade its
 * trail colour, its animation and its damage. The collision handler only sets m_needDestroy, and
 * the next Update spawns the pooled explosion, the decals and the blood. CopyTrail swaps which of
 * two white trails follows the grenade, and the HideTrail coroutine shortens the one left behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GranatometBullet : MonoBehaviour {
  public GameObject m_explotionPrefab; // взрывной анимационный префаб

  /* характеристики */
  public int m_lvl1Damage = 10, m_lvl2Damage = 15, m_lvl3Damage = 20; // урон, наносимый гранатой при попадании
  public float m_explotionRadius = 1.5f; // радус поражения взрывом
  public float m_explotionImpulse = 3; // сила импульса взрывной волны, отдается рагдоллу в %% от ExplotionDamageAndImpulse

  /* внутренние переменные */
  private int m_lvl = 1; // уровень увеличения характеристик и визуального трейла гранаты для всех типов гранометов
  private int m_weaponLvl = 1; // уровень улучшения исходя из уровня оружия
  private int m_currDamage; // текущий урон, наносимый гранатой
  /// <summary>
  /// Set in OnCollisionEnter2D and consumed in the next Update. It also stops a second player hit
  /// in the same frame from dealing damage twice.
  /// </summary>
  private bool m_needDestroy; // нужно ли уничтожать гранату
  private bool m_hitWithAxe; // попадание топором

  /* компоненты */
  private BulletStat m_bulletStat; // втроенные статы пули для перезагрузки дебаг-панели
  private Animator m_anim; // анимация смены визуального трейла гранаты для бОльшего уровня характеристик
  private TrailRenderer m_whiteTrail; // визуальный трейл большой белый (основной)
  private TrailRenderer m_whiteTrail2; // визуальный трейл большой белый (запасной)
  private TrailRenderer m_yelowTrail; // визуальный трейл жёлтый
  private TrailRenderer m_redTrail; // визуальный трейл красный
  private Ragdoll m_ragdoll;
  private AudioSource _audioSource;

  private void Start() {
    m_anim = GetComponent<Animator>();
    m_whiteTrail = transform.Find("white_trail").GetComponent<TrailRenderer>();
    m_whiteTrail2 = transform.Find("white_trail2").GetComponent<TrailRenderer>();
    // The backup trail stays hidden until CopyTrail first turns it on.
    m_whiteTrail2.gameObject.SetActive(false);
    m_bulletStat = GetComponent<BulletStat>();
    // устанавливаем первоначальный урон гранаты
    m_currDamage = m_lvl1Damage;
    m_whiteTrail.GetComponent<Renderer>().sortingLayerName = "WeaponsUZIBack";
    m_whiteTrail.GetComponent<Renderer>().sortingOrder = 17;
    _audioSource = GetComponent<AudioSource>();
    // Update reads this to decide whether the explosion moves to the "fatality" layer.
    m_ragdoll = Game.instance.GetRagdoll();
  }

  /// <summary>
  /// Only a value of 2 lets bounces upgrade the grenade in OnCollisionEnter2D.
  /// </summary>
  public void Init(int lvl) {
    m_weaponLvl = lvl;
  }

  private void Update() {
    if(m_needDestroy) {
      // Unity destroys the object at the end of the frame, so the rest of this block still runs
      // and still reads this transform.
      Destroy(gameObject);
      Vector3 pos = transform.position;
      // z is set to -1 so the explosion sits in front of the scene at the grenade's x and y.
      pos.z = -1;
      GameObject explotion = PoolManager.instance.granatometBulletExplosionPool.GetObject();
      explotion.transform.position = pos;
      // The pooled explosion goes back to the pool one second later.
      PoolManager.instance.ReturnToPool(PoolManager.instance.granatometBulletExplosionPool, explotion, 1f);
      // выпуливаем декал взрыва
      Game.instance.decalManager.SpawnExplotionDecal(transform.position, 0.5f);
      // спавним кровь по направлению гранаты
      Vector3 direct = new Vector3(1f, 0f, 0f);
      // The grenade's local +x axis turned into world space, so blood sprays the way the grenade
      // faces.
      direct = transform.TransformVector(direct);
      Game.instance.decalManager.SpawnMinigunBlood(transform.position, direct);
      // Cleared so the effects spawn only once before the object is gone.
      m_needDestroy = false;
      if(m_ragdoll.isDead()) {
        Functions.ChangeLayer(explotion, "fatality");
      }
    }
  }

  void OnCollisionEnter2D(Collision2D coll) {
    string tag = coll.gameObject.tag;
    if(tag == "Player") {
      RagdollPart part = coll.gameObject.GetComponent<RagdollPart>();
      // Hits on dead parts, or a second hit after the grenade is already armed, cause no damage
      // and no sound.
      if(!part.isDead && !m_needDestroy) {
        m_needDestroy = true;
        SoundManager.PlayGrenadeExplosion(1f);

        // наносим урон
        Functions.ExplotionDamageAndImpulse(part.GetRagdoll(), gameObject.transform.position, m_explotionRadius, m_explotionImpulse, m_currDamage, 30, null);
        // The flag is true only when the last non-player contact before this hit was an axe blade.
        if(m_hitWithAxe) {
          Achievement119.Progress();
        }
        Achievement118.Progress();
      }
    } else if(tag != "Player") {
      Achievement117.Progress();
      // Starting from level 1, the third bounce reaches 4 (level 2 damage), the fifth reaches 6
      // (level 3 damage) and the sixth hits the cap of 7.
      if(m_weaponLvl == 2 && m_lvl < 7) {
        m_lvl++;
        UpdateTrails();
      }
      if(m_needDestroy == false) {
        // Impact speed is scaled to 0..1. For example, a relative speed of 4 gives 0.5 and a
        // volume of 0.2, while speeds up to about 0.8 make no sound.
        float val = Mathf.Clamp(coll.relativeVelocity.magnitude / 8f, 0f, 1f);
        if(val > 0.1f) {
          WeaponSound.PlayGrenadeJump(_audioSource, val * 0.4f);
        }
      }
    }
    // An axe blade counts as a bounce above and also sets the flag. Any other scenery clears it,
    // and player hits leave it as it is.
    if(tag == "axe_blade") {
      m_hitWithAxe = true;
    } else if(tag != "Player") {
      m_hitWithAxe = false;
    }
  }

  private void Disable() {
    Rigidbody2D _rb = GetComponent<Rigidbody2D>();
    _rb.velocity = new Vector2();
    _rb.rotation = 0;
    _rb.isKinematic = true;
    GetComponent<CircleCollider2D>().enabled = false;
    transform.Find("img").gameObject.SetActive(false);
  }

  // метод обновления трейла по уровню
  private void UpdateTrails() {
    // Levels other than 4 and 6 keep the current tint, animation and damage.
    switch(m_lvl) {
    case 4:
      m_whiteTrail.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0, 0.5f));
      m_anim.SetInteger("lvl", 2);
      m_currDamage = m_lvl2Damage;
      break;
    case 6:
      m_whiteTrail.material.SetColor("_TintColor", new Color(0.5f, 0, 0, 0.5f));
      m_anim.SetInteger("lvl", 3);
      m_currDamage = m_lvl3Damage;
      break;
    }
  }

  public void CopyTrail() {
    // Whichever white trail is detached gets reattached at the grenade's centre with a full
    // one-second length. The other one is detached, left in the world and faded.
    if(m_whiteTrail.transform.parent == null) {
      m_whiteTrail2.transform.parent = null;
      m_whiteTrail.transform.parent = gameObject.transform;
      m_whiteTrail.transform.localPosition = Vector3.zero;
      m_whiteTrail.time = 1f;
      StartCoroutine(HideTrail(m_whiteTrail2));

      if(!m_whiteTrail2.gameObject.activeSelf) {
        m_whiteTrail2.gameObject.SetActive(true);
      }
    } else {
      m_whiteTrail.transform.parent = null;
      m_whiteTrail2.transform.parent = gameObject.transform;
      m_whiteTrail2.transform.localPosition = Vector3.zero;
      StartCoroutine(HideTrail(m_whiteTrail));
      m_whiteTrail2.time = 1f;

      if(!m_whiteTrail2.gameObject.activeSelf) {
        m_whiteTrail2.gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// Each frame takes 0.07 off the trail time. Starting at 1, the loop ends after about eight
  /// frames, when the time falls below 0.5.
  /// </summary>
  private IEnumerator HideTrail(TrailRenderer _trail) {
    while(_trail.time >= 0.5f) {
      _trail.time -= 0.07f;
      yield return null;
    }
  }
}
