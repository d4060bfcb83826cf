using UnityEngine;

public class PlaceMineTutorialButton : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ClickF()
    {
        // Progress is saved before the stage changes, so the step survives even if the lookup
        // below fails.
        GameSave.SetTutorialProgress2(GameSave.STEP_1);

        GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(GameSave.STEP_1);
    }
}
