using UnityEngine;

public class FirealityAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Animation hook that makes the sibling collider decelerate and then stop.
    /// </summary>
    public void SlowNow()
    {
        transform.parent.Find("collider").GetComponent<FirealityHitSensor>().SlowNow();
    }
}
