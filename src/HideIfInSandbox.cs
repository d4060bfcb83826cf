using UnityEngine;

/// <summary>
/// Checked only once at Start; an object enabled later while in sandbox is not hidden again.
/// </summary>
public class HideIfInSandbox : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (GameMode.GetInSandbox())
        {
            gameObject.SetActive(false);
        }
	}

	// Update is called once per frame
	void Update () {
	
	}
}
