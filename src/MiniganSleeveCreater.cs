/*
 * Passes Create on to the MiniganFake two levels up, spawning one sleeve.
 */
using UnityEngine;

public class MiniganSleeveCreater : MonoBehaviour
{
    MiniganFake minigan;

	void Start () {
        minigan = gameObject.transform.parent.parent.gameObject.GetComponent<MiniganFake>();
	}

    public void Create() {
        minigan.CreateSleeve();
    }

}
