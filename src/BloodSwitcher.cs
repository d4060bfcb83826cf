/*
 * Keeps a blood sprite in step with the current skin by setting the first child SpriteRenderer to
 * the dummy, zombie or robot sprite each time the object is enabled.
 */
using UnityEngine;

public class BloodSwitcher : MonoBehaviour
{
    [SerializeField] Sprite m_dummyBlood;
    [SerializeField] Sprite m_zombiBlood;
    [SerializeField] Sprite m_robotBlood;
    SpriteRenderer m_spriteRenderer;
    SkinEnum m_currentSkin;
    void Awake()
    {
        m_spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }
    void OnEnable ()
    {
        ChangeBlood();	
    }

    void ChangeBlood()
    {
        // Awake runs before OnEnable, so the renderer is already cached here; the sprite is only
        // reassigned when the skin differs from the one last applied, and a skin outside the three
        // cases leaves it as it was.
        if(m_currentSkin == SkinManager.instance.skinType)
            return;
        m_currentSkin = SkinManager.instance.skinType;
        switch(m_currentSkin)
        {
            case SkinEnum.Dummy:
                m_spriteRenderer.sprite = m_dummyBlood;
                break;
            case SkinEnum.Zombi:
                m_spriteRenderer.sprite = m_zombiBlood;
                break;
            case SkinEnum.Robot:
                m_spriteRenderer.sprite = m_robotBlood;
                break;
        }
    }	

    void OnDisable ()
    {
    }

}
