/*
 * Reparents each blood splash under a shared decal parent and destroys the splash once its
 * particle system stops.
 */
using UnityEngine;

public class BloodSplash : MonoBehaviour {

    /// <summary>
    /// Static, so the name lookup of "DecalManager" happens once for all splashes.
    /// </summary>
    static private Transform _decaleManagerTransfom = null;
    static private bool _isInitedParentTransform = false;
    private ParticleSystem m_particles;

	// Use this for initialization
	void Start () 
    {
        if(!_isInitedParentTransform)
        {
            _decaleManagerTransfom = GameObject.Find("DecalManager").transform;
            _isInitedParentTransform = true;
        }
        m_particles = transform.Find("particles").GetComponent<ParticleSystem>();
        transform.parent = _decaleManagerTransfom;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The whole splash object is destroyed once its particles stop.
        if(m_particles.isStopped)
        {
            Destroy(gameObject);
        }
	}
}
