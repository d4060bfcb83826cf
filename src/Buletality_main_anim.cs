/*
 * Passes an attack start from this child object to the parent's Buletality component.
 */
using UnityEngine;

public class Buletality_main_anim : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    public void StartAttack()
    {
        transform.parent.GetComponent<Buletality>().StartAttack();
    }
}
