/*
 * A scene-wide zero-gravity effect. The last instance to run Start is published through the static
 * accessor. Play and Stop switch the particles and the idle loop sound together. They also call
 * each registered object's ZeroGAffected component, with ZeroG on Play and ReduceZeroG on Stop.
 * Objects join and leave that list through AddZeroGObj and RemoveZeroGObj.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZeroGEffect : MonoBehaviour {
    private static ZeroGEffect _instance = null;

    public static ZeroGEffect instance
    {
        get { return _instance; }
    }

    private ParticleSystem m_particles;
    private List<GameObject> m_objects = new List<GameObject>();

    protected AudioSource _audioSource;

    void Start() {
        _instance = this;
        m_particles = GetComponent<ParticleSystem>();
        _audioSource = gameObject.GetComponent<AudioSource>();
        // Ending Start with Stop makes the effect begin with particles off and the sound silent.
        Stop();
    }

    public void Play() {
        SetActiveIdleSound(true);
        m_particles.Play();
        for (int i = 0; i < m_objects.Count; i++) {
            // Each registered object must carry ZeroGAffected, or GetComponent returns null and
            // the call throws.
            m_objects[i].GetComponent<ZeroGAffected>().ZeroG();
        }
    }

    public void Stop() {
        SetActiveIdleSound(false);
        if (m_particles.isPlaying) {
            m_particles.Stop();
        }
        for (int i = 0; i < m_objects.Count; i++) {
            m_objects[i].GetComponent<ZeroGAffected>().ReduceZeroG();
        }
    }


    /// <summary>
    /// Turning the sound off only stops the source when it is playing; turning it on starts a 0.5
    /// volume GRAVITY_NULL_IDLE loop.
    /// </summary>
    public void SetActiveIdleSound(bool value) {
        if (value) {
            if (_audioSource != null) {
                SoundManager.SetIdleSound(_audioSource, WeaponSoundType.GRAVITY_NULL_IDLE, 0.5f, true);
            }
        } else if (_audioSource != null && _audioSource.isPlaying){
            _audioSource.Stop();
        }
    }

    public void Clear() {
        m_particles.Clear();
    }
    
    public void AddZeroGObj(GameObject obj) {
        m_objects.Add(obj);
    }
    
    public void RemoveZeroGObj(GameObject obj) {
        m_objects.Remove(obj);
    }
}
