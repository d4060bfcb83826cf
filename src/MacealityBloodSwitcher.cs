/*
 * Runs after animation each frame, so the animated hookality blood sprites are overridden by the
 * current skin's sprites from SkinManager. The middle sprite follows the animation frame; the
 * other two are pinned to the skin's last sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class MacealityBloodSwitcher : MonoBehaviour
{
    List<Sprite> m_sprites;
    SpriteRenderer m_blood0;
    SpriteRenderer m_blood1;
    SpriteRenderer m_blood2;
    string m_currSpriteName = string.Empty;

    // Use this for initialization
    void Start ()
    {
        m_sprites = SkinManager.instance.skin.GetMacealityBlood();

        m_blood0 = transform.Find("hookality_blood_animation").Find("hook_blood").GetComponent<SpriteRenderer>();
        m_blood1 = transform.Find("hookality_blood_animation").Find("hook_blood1").GetComponent<SpriteRenderer>();
        m_blood2 = transform.Find("hookality_blood_animation").Find("hook_blood2").GetComponent<SpriteRenderer>();

	}

	// Update is called once per frame
	void LateUpdate ()
    {
        // The last character of the animated sprite's name must be a digit of at least 2: a name
        // ending in 5 selects skin sprite 3.
        m_currSpriteName = m_blood2.sprite.name;
        int index = int.Parse(m_currSpriteName[m_currSpriteName.Length - 1].ToString());
        m_blood2.sprite = m_sprites[index - 2];

        m_blood0.sprite = m_sprites [m_sprites.Count - 1];
        m_blood1.sprite = m_sprites [m_sprites.Count - 2];
    }
}
