using UnityEngine;

/// <summary>
/// Destroys its own object once the child particle system stops. The child must be named
/// "particle_system".
/// </summary>
public class SelfDestroyParticleSystem : MonoBehaviour {

	ParticleSystem ps;
	// Use this for initialization
	void Start () {
		ps = transform.Find ("particle_system").GetComponent<ParticleSystem> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (ps.isStopped) {
			Destroy(gameObject);
		}
	}
}
