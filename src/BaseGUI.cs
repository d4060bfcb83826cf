/*
 * Drives the in-game HUD: achievement slots, the money label, the upgrades button blink and
 * full-screen overlays for mobile descriptions. Init must be called first, because it looks up and
 * caches every child by name; the other methods use those cached references. Achievement events
 * and resets are forwarded to three required slots and an optional fourth. Update polls the
 * player's balance each frame and refreshes the money label only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseGUI : MonoBehaviour 
{
    /// <summary>
    /// Slots 1–3 must exist as children; slot 4 stays null when "achievement_4" is absent, so every
    /// use of it is guarded.
    /// </summary>
    private GUIAchievement m_ach1;
    private GUIAchievement m_ach2;
    private GUIAchievement m_ach3;
    private GUIAchievement m_ach4;

    private Text m_dollars;
    /// <summary>
    /// Last value written to the label; Update compares against it so the text and blink change
    /// only when the balance changes.
    /// </summary>
    private int m_prevMoney;
    private int m_newMoney;
    private Animator m_moneyAnim;
    private Animator m_upgradesBAnim;
    private GameObject m_allScreenBlack;
    private GameObject m_allScreenHit1;
    private GameObject m_allScreenHit2;

    public void Init()
    {
        // Every lookup assumes the named child exists; a missing required child makes Find return
        // null and the GetComponent call throw.
        m_ach1 = transform.Find("achievement_1").GetComponent<GUIAchievement>();
        m_ach2 = transform.Find("achievement_2").GetComponent<GUIAchievement>();
        m_ach3 = transform.Find("achievement_3").GetComponent<GUIAchievement>();
        if (transform.Find("achievement_4"))
        {
            m_ach4 = transform.Find("achievement_4").GetComponent<GUIAchievement>();
        }

        m_dollars = transform.Find("money").GetComponent<Text>();
        m_moneyAnim = transform.Find("money").GetComponent<Animator>();

        m_upgradesBAnim = transform.Find("upgrades").GetComponent<Animator>();
        m_allScreenBlack = transform.Find("all_screen_black").gameObject;
        m_allScreenHit1 = transform.Find("all_screen_hit_1").gameObject;
        m_allScreenHit2 = transform.Find("all_screen_hit_2").gameObject;
        // Both overlays start hidden; ShowMobileDescriptions turns them on.
        m_allScreenHit2.SetActive(false);
        m_allScreenBlack.SetActive(false);
    }

    public void SetVisibleAchievements(int num)
    {
        // num is how many slots to show: for num = 2, slots 1 and 2 get force_visible true, slots
        // 3 and 4 false, and only slots 1 and 2 are initialized below.
        m_ach1.gameObject.GetComponent<Animator>().SetBool("force_visible", num >= 1);
        m_ach2.gameObject.GetComponent<Animator>().SetBool("force_visible", num >= 2);
        m_ach3.gameObject.GetComponent<Animator>().SetBool("force_visible", num >= 3);
        // The descriptions of slots 1–3 are closed on every call, whatever num is.
        m_ach1.gameObject.GetComponent<GUIAchievement>().HideMobileDescription();
        m_ach2.gameObject.GetComponent<GUIAchievement>().HideMobileDescription();
        m_ach3.gameObject.GetComponent<GUIAchievement>().HideMobileDescription();

        if (m_ach4)
        {
            m_ach4.gameObject.GetComponent<Animator>().SetBool("force_visible", num >= 4);
        }

        if(num >= 1)
        {
            m_ach1.InitIfNot();
        }

        if(num >= 2)
        {
            m_ach2.InitIfNot();
        }

        if(num >= 3)
        {
            m_ach3.InitIfNot();
        }

        if (num >= 4 && m_ach4 != null)
        {
            m_ach4.InitIfNot();
        }
    }

    public void ShowSendboxLabel()
    {
        transform.Find("sandbox").gameObject.SetActive(true);
    }

    public void HideSendboxLabel()
    {
        transform.Find("sandbox").gameObject.SetActive(false);
    }

    void Update ()
    {
        m_newMoney = PlayerMoney.GetDollars();

        if(GameMode.GetInSandbox())
        {
            // In sandbox the displayed value is pinned at 99999 whatever the real balance, and it
            // is set without the blink trigger.
            m_newMoney = 99999;

            if(m_prevMoney != m_newMoney)
            {
                m_dollars.text = "$99999";
                m_prevMoney = m_newMoney;
            }
        }
        else
        {
            if(m_prevMoney != m_newMoney)
            {
                m_dollars.text = "$" + m_newMoney;
                // need_blink fires once for each change of the balance, up or down.
                m_moneyAnim.SetTrigger("need_blink");
                m_prevMoney = m_newMoney;
            }
        }
    }

    public void ResetAchievements()
    {
        m_ach1.Reset();
        m_ach2.Reset();
        m_ach3.Reset();

        if (m_ach4)
        {
            m_ach4.Reset();
        }
    }

    public void InitAllAchievements()
    {
    }


    public void StartGame()
    {
        m_ach1.StartGame();
        m_ach2.Reset();
        m_ach3.Reset();

        if (m_ach4)
        {
            m_ach4.Reset();
        }
    }

    public void OnWeaponAttack(int type)
    {
        m_ach1.OnWeaponAttack(type);
        m_ach2.OnWeaponAttack(type);
        m_ach3.OnWeaponAttack(type);

        if (m_ach4)
        {
            m_ach4.OnWeaponAttack(type);
        }
    }

    public void StartUpgradesBlink()
    {
        m_upgradesBAnim.SetBool("blink", true);
    }

    public void StopUpgradesBlink()
    {
        m_upgradesBAnim.SetBool("blink", false);
    }

    public void ShowMobileDescriptions()
    {
        // Overlays and descriptions appear only outside sandbox, and only for slots 1–3. The
        // m_allScreenBlack check keeps this and HideMobileDescriptions from acting before Init has
        // run.
        if(m_allScreenBlack && !GameMode.GetInSandbox())
        {
            m_allScreenBlack.SetActive(true);
            m_allScreenHit2.SetActive(true);

            m_ach1.ShowMobileDescription();
            m_ach2.ShowMobileDescription();
            m_ach3.ShowMobileDescription();
        }
    }

    public void HideMobileDescriptions()
    {
        if(m_allScreenBlack)
        {
            m_allScreenBlack.SetActive(false);
            m_allScreenHit2.SetActive(false);

            m_ach1.HideMobileDescription();
            m_ach2.HideMobileDescription();
            m_ach3.HideMobileDescription();
        }
    }
}
