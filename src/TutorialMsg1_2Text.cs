/*
 * Keeps this object's Text set to the localized "click_achievement_txt" string across language
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMsg1_2Text : MonoBehaviour {
    void Start() {
    Localization.Instance.OnChangeLang+=UpdateText;
    // Runs once now, so the text is set before any language change.
    UpdateText();

    }

    public void OnDestroy() {
        Localization.Instance.OnChangeLang-=UpdateText;
    }

    void Update () {
		
	}

    void UpdateText()
    {
        GetComponent<Text>().text = Localization.GetText("click_achievement_txt");

    }
}
