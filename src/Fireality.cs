/*
 * Starts the fire fatality on Start: it pushes its "collider" child upward with a force of 2300,
 * caches spike8, and plays the show, idle and spike sounds, the last two through its own
 * AudioSource.
 */
using UnityEngine;

public class Fireality : MonoBehaviour {

    Rigidbody2D m_collider;

    GameObject m_spike8;

    AudioSource _audioSource;

    void Start()
    {


        m_collider = transform.Find("collider").GetComponent<Rigidbody2D>();
        m_collider.AddForce(new Vector2(0, 2300));

        m_spike8 = transform.Find("fireality animation").Find("spike8").gameObject;

        FatalitySound.PlayFatalitySound(FatalitySoundType.FIREALITY_SHOW);

        _audioSource = GetComponent<AudioSource>();
        FatalitySound.SetIdleSound(_audioSource, FatalitySoundType.FIREALITY_IDLE);
        FatalitySound.PlayFatalitySound(FatalitySoundType.FIREALITY_SPIKE, _audioSource);
    }
}
