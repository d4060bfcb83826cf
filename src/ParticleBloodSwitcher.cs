/*
 * Sets the particle system's start color to the current skin's blood color whenever the object is
 * enabled.
 */
using UnityEngine;

public class ParticleBloodSwitcher : MonoBehaviour {

    SkinEnum m_currentSkin;
    bool m_onAwake = false;

    void OnEnable ()
    {
        ChangeColor();
    }

    public void ChangeColor()
    {
        // Returns without changes when no manager or skin exists yet, leaving the previous color.
        if (SkinManager.instance == null || SkinManager.instance.skin == null)
            return;

        m_currentSkin = SkinManager.instance.skinType;

        ParticleSystem.MainModule _main = GetComponent<ParticleSystem>().main;

        _main.startColor = SkinManager.instance.skin.bloodColor;

    }
}
