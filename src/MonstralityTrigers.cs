/*
 * Holds the car's two fire particle systems, found by child path in Start, and starts or stops
 * both together. Start must have run before either public method is called.
 */
using UnityEngine;

public class MonstralityTrigers : MonoBehaviour
{
    private ParticleSystem fire1;
    private ParticleSystem fire2;

	// Use this for initialization
	void Start ()
    {
        fire1 = transform.Find("car").Find("fire").GetComponent<ParticleSystem>();
        fire2 = transform.Find("car").Find("fire_2").GetComponent<ParticleSystem>();
	}



    public void CarOnFireNow()
    {
        fire1.Play();
        fire2.Play();
    }

    public void StopFire()
    {
        fire1.Stop();
        fire2.Stop();
    }
}
