using UnityEngine;
using UnityEngine.UI;

public class TutorialMsg2Text : MonoBehaviour {
    void Start() {
    // Subscribing first, then filling, keeps "tutorial_msg_2" current after every language switch.
    Localization.Instance.OnChangeLang+=UpdateText;
    UpdateText();

    }

    public void OnDestroy() {
        // Unsubscribing stops the event from calling this destroyed component.
        Localization.Instance.OnChangeLang-=UpdateText;
    }

    void UpdateText() {
        GetComponent<Text>().text = Localization.GetText("tutorial_msg_2");

    }
}
