/*
 * Drives one achievement panel. The first InitIfNot takes the next achievement from
 * BaseAchievement.Create and shows its number, text and reward. Each frame outside sandbox mode,
 * the panel updates the achievement and scales its progress bar. On completion it pays the reward,
 * reports it to GameSave, plays the completed animation and stops updating until NextAchievement
 * loads the following one. While the panel is enabled, language changes refresh its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIAchievement : MonoBehaviour
{	
	private Text m_idText;
	private Text m_name;
	private Text m_description;
	private Text m_reward;
	private BaseAchievement m_currAchievement;
	private Animator m_animator;
	
	private GameObject m_progress;
	
	public int m_id = 1;
	
	private GameObject m_description2Bg;
	
	private bool m_updateAchievement = true;
	
	private bool m_inited = false;
	
	/// <summary>
	/// Finds child objects by name and hides the mobile description. InitIfNot runs this on every
	/// call.
	/// </summary>
	private void Init()
	{
		m_idText = transform.Find("ach_num").GetComponent<Text>();
		m_name = transform.Find("caption").GetComponent<Text>();
		m_description = transform.Find("description").GetComponent<Text>();
		m_reward = transform.Find("reward").GetComponent<Text>();
		m_progress = transform.Find("ach_progress").gameObject;
		m_animator = GetComponent<Animator>();
		
		m_description2Bg = transform.Find("description2_bg").gameObject;
		m_description2Bg.SetActive(false);
		m_description.enabled = false;
		
		UpdateText();
	}
	
	public void OnEnable()
	{
		// Paired with OnDisable, so a disabled panel receives no language changes.
		Localization.Instance.OnChangeLang += UpdateText;
	}
	
	public void OnDisable()
	{
		Localization.Instance.OnChangeLang -= UpdateText;
	}
	
	public void ShowMobileDescription()
	{
		// Looks the children up again, so this works even if Init has not run.
		m_description = transform.Find("description").GetComponent<Text>();
		m_description2Bg = transform.Find("description2_bg").gameObject;
		if(m_description2Bg)
		{
			m_description2Bg.SetActive(true);
			m_description.enabled = true;
		}
	}
	
	public void HideMobileDescription()
	{
		m_description = transform.Find("description").GetComponent<Text>();
		m_description2Bg = transform.Find("description2_bg").gameObject;
		if(m_description2Bg)
		{
			m_description2Bg.SetActive(false);
			m_description.enabled = false;
		}
	}
	
	public void Reset()
	{
		if (m_currAchievement != null)
		{
			m_currAchievement.Init();
		}
	}

	public void StartGame()
	{
		if (m_currAchievement != null)
		{
			m_currAchievement.GameStart();
		}
	}
	
	public void OnWeaponAttack(int type)
	{
		if (m_currAchievement != null)
		{
			m_currAchievement.OnWeaponAttack(type);
		}
	}
	
	/// <summary>
	/// Init runs on every call, but InitAchievement only on the first, because each Create consumes
	/// the next shared position.
	/// </summary>
	public void InitIfNot()
	{
		Init();

		if (!m_inited)
		{
			InitAchievement();
			m_inited = true;
		}
	}
	
	public void InitAchievement()
	{
		// An inactive panel takes no achievement, which leaves that position for the next Create
		// call.
		if (!gameObject.activeInHierarchy)
			return;

		m_currAchievement = BaseAchievement.Create(-1);
		if (m_currAchievement != null)
		{
			// Shows the position plus one, so position 0 is displayed as 1.
			m_idText.text = "" + (m_currAchievement.m_id + 1);
			m_name.text = m_currAchievement.m_name;
			m_description.text = m_currAchievement.m_description;
			if(m_currAchievement.m_rewardType == BaseAchievement.COINS)
			{
				m_reward.text = "$" + m_currAchievement.m_reward;
				m_reward.color = new Color(0.0f, 1.0f, 0.0f);
			}
			else
			{
				m_reward.text = "€" + m_currAchievement.m_reward;
				m_reward.color = new Color(0.0f, 1.0f, 1.0f);
			}
		}
		else
		{
			// No achievements are left, so the panel hides itself.
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets the animator's visibility according to whether another achievement can still be
	/// created.
	/// </summary>
	public void IsNextAchievementExist()
	{
		if (BaseAchievement.CanCreate())
		{
			m_animator.SetBool("visible", true);
		}
		else
		{
			m_animator.SetBool("visible", false);
			m_animator.SetBool("force_visible", false);
		}
	}

	private void NextAchievement()
	{
		// Turns updating back on, after Update switched it off on completion, and then takes the
		// next achievement.
		m_updateAchievement = true;
		InitAchievement();
	}
	
	void Update()
	{
		if (!GameMode.GetInSandbox() && m_currAchievement != null && m_updateAchievement)
		{
			m_currAchievement.Update();
			
			float scale = m_currAchievement.GetGrogress();
			
			// Progress in the range 0..1 becomes the bar's x scale.
			m_progress.transform.localScale = new Vector3(scale, 1);
			
			if (m_currAchievement.IsCompleted())
			{
				if (m_currAchievement.m_rewardType == BaseAchievement.COINS)
					PlayerMoney.IncDollars(m_currAchievement.m_reward);
				else
					PlayerMoney.IncEuros(m_currAchievement.m_reward);
				
				GameSave.CompleteAchievement(m_currAchievement.m_id);
				GameObject.Find("Canvas").GetComponent<GUIManager>().GetAchievementProgress().UpdateProgress();
				
				// Saves only once tutorial progress has reached STEP_8.
				if (GameSave.GetTutorialProgress() >= GameSave.STEP_8)
				{
					GameSave.Save();
				}
				
				if (!GameSave.IsSteamAchievementOpened(1))
				{
					GameSave.OpenSteamAchievement(1, 0, 0, true);
				}

				m_animator.SetTrigger("completed");
				// Stops further updates so the reward is paid only once.
				m_updateAchievement = false;
				UISounds.AchiveComplete();
			}
		}
	}
	
	private void UpdateText()
	{
		if(m_currAchievement != null)
		{
			// Builds the keys from m_number, the achievement number, not from the position m_id.
			m_name.text = Localization.GetText("ach_" + m_currAchievement.m_number, Localization.currentLanguage);
			m_description.text = Localization.GetText("ach_" + m_currAchievement.m_number + "_description", Localization.currentLanguage);
		}
	}
}
