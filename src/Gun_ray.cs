/*
 * Draws the cannon beam as a sprite stretched along local x to the shot distance, with its own
 * shot animation.
 */
using UnityEngine;

public class Gun_ray : MonoBehaviour {
  private float m_life;
  public float m_maxLife = 1;
  private Animator m_animator;

  // Use this for initialization
  void Start() {
    m_animator = transform.Find("anim").GetComponent<Animator>();
  }

  // Update is called once per frame
  void Update() {
    m_life -= Time.deltaTime;
  }

  public void Reset(float distance) {
    m_animator.SetTrigger("need_shot");
    gameObject.transform.localScale = new Vector3(distance, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    gameObject.SetActive(true);
    m_life = m_maxLife;
  }

  public void PauseAnim() {
    m_animator.Stop();
  }

  public void ResetAnim() {
    // Turning the animator off and on again resets its state, and Play then restarts the shot clip
    // from the start on layer 0.
    m_animator.enabled = false;
    m_animator.enabled = true;
    m_animator.Play("gun_ray_shot", 0);
  }
}
