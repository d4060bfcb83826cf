/*
 * Keeps a bladeality prop's blood sprites in line with the active skin. Start reads two sprite
 * lists from the current skin once and finds six floor renderers plus seven renderers under the
 * "blade_1 (2)" child. LateUpdate then writes the sprites again every frame. It runs after the
 * frame's animation step, so a sprite written earlier in the frame is replaced.
 */
using UnityEngine;
using System.Collections.Generic;

public class BladealityBloodSwitcher : MonoBehaviour
{
    /// <summary>
    /// Floor sprites from the skin; LateUpdate reads indices 0 through 4, so the list needs at
    /// least five entries.
    /// </summary>
    private List<Sprite> m_spritesFloor;
    /// <summary>
    /// Blade sprites from the skin; only indices 0 and 1 are read.
    /// </summary>
    private List<Sprite> m_spritesBlade;
    SpriteRenderer m_floor0;
    SpriteRenderer m_floor1;
    SpriteRenderer m_floor2;
    SpriteRenderer m_floor3;
    SpriteRenderer m_floor4;
    SpriteRenderer m_floor5;
    SpriteRenderer m_blade0;
    SpriteRenderer m_blade1;
    SpriteRenderer m_blade2;
    SpriteRenderer m_blade3;
    SpriteRenderer m_blade4;
    SpriteRenderer m_blade5;
    SpriteRenderer m_blade6;

    void Start ()
    {
        // Both lists are read only here; LateUpdate reuses these references every frame.
        m_spritesFloor = SkinManager.instance.skin.GetBladealityFloorBlood();
        m_spritesBlade = SkinManager.instance.skin.GetBladealityBladeBlood();

        // Transform.Find returns null for a missing child and GetComponent on null then throws, so
        // these child names must match the prefab hierarchy.
        m_floor0 = transform.Find("GameObject").GetComponent<SpriteRenderer>();
        m_floor1 = transform.Find("GameObject (2)").GetComponent<SpriteRenderer>();
        m_floor2 = transform.Find("GameObject (3)").GetComponent<SpriteRenderer>();
        m_floor3 = transform.Find("GameObject (4)").GetComponent<SpriteRenderer>();
        m_floor4 = transform.Find("GameObject (5)").GetComponent<SpriteRenderer>();
        m_floor5 = transform.Find("GameObject (6)").GetComponent<SpriteRenderer>();

        // The seven blade renderers sit under the "blade_1 (2)" child, which is looked up again
        // for each one.
        m_blade0 = transform.Find("blade_1 (2)").Find("GameObject").GetComponent<SpriteRenderer>();
        m_blade1 = transform.Find("blade_1 (2)").Find("GameObject (1)").GetComponent<SpriteRenderer>();
        m_blade2 = transform.Find("blade_1 (2)").Find("GameObject (2)").GetComponent<SpriteRenderer>();
        m_blade3 = transform.Find("blade_1 (2)").Find("GameObject (3)").GetComponent<SpriteRenderer>();
        m_blade4 = transform.Find("blade_1 (2)").Find("GameObject (4)").GetComponent<SpriteRenderer>();
        m_blade5 = transform.Find("blade_1 (2)").Find("GameObject (5)").GetComponent<SpriteRenderer>();
        m_blade6 = transform.Find("blade_1 (2)").Find("GameObject (6)").GetComponent<SpriteRenderer>();
    }



    // LateUpdate is called once per frame
    void LateUpdate()
    {
        // set floor blood
        m_floor0.sprite = m_spritesFloor[0];
        // Floor renderers 0 and 1 share sprite 0, so five sprites cover six renderers.
        m_floor1.sprite = m_spritesFloor[0];
        m_floor2.sprite = m_spritesFloor[1];
        m_floor3.sprite = m_spritesFloor[2];
        m_floor4.sprite = m_spritesFloor[3];
        m_floor5.sprite = m_spritesFloor[4];

        // Blade
        m_blade0.sprite = m_spritesBlade[0];
        // The blade renderers use only the first two blade sprites, in the fixed order
        // 0,1,1,0,1,0,0.
        m_blade1.sprite = m_spritesBlade[1];
        m_blade2.sprite = m_spritesBlade[1];
        m_blade3.sprite = m_spritesBlade[0];
        m_blade4.sprite = m_spritesBlade[1];
        m_blade5.sprite = m_spritesBlade[0];
        m_blade6.sprite = m_spritesBlade[0];
    }

}
