/*
 * Shows the current ragdoll's total damage as a bar measured against its total health, marks the
 * best damage so far with a record line, and unlocks weapon icons that the bar passes. StartInit
 * caches the child objects and reaches BuildingGUI through the Canvas GUIManager. Init attaches a
 * ragdoll, Update polls it each frame, and Stop commits the record and detaches it. The green bar
 * covers damage up to the record, and the record bar covers damage beyond it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthGUI : MonoBehaviour
{
    // The part ids each part gets from Ragdoll's InitHealth; the same as RagdollPart.T_*.
    public const int HEAD = RagdollPart.T_HEAD, BODY0 = RagdollPart.T_BODY_0, BODY1 = RagdollPart.T_BODY_1, BODY2 = RagdollPart.T_BODY_2;
    public const int LHAND0 = RagdollPart.T_ARM_L_0, LHAND1 = RagdollPart.T_ARM_L_1, RHAND0 = RagdollPart.T_ARM_R_0, RHAND1 = RagdollPart.T_ARM_R_1;
    public const int LLEG0 = RagdollPart.T_LEG_L_0, LLEG1 = RagdollPart.T_LEG_L_1, RLEG0 = RagdollPart.T_LEG_R_0, RLEG1 = RagdollPart.T_LEG_R_1;

    GameObject m_weapons1;
	BuildingGUI m_buildingGUI;
	Ragdoll m_ragdoll;
    GameObject m_recordBar;
    GameObject m_greenBar;
    GameObject m_greenGradient;
    GameObject m_damageRecordLine;
    NewWeapons m_newWeapons;
    GameObject m_record;
    /// <summary>
    /// Best damage so far, set either by UpdateRecordPos when it is beaten or by SetRecordDamage.
    /// </summary>
    float m_damageRecord; 
    Text m_damage;
    float m_damageVal;
    DamageGradient _damageGradient;
    Transform _recordBarTransform;
    RectTransform _greenBarTransform;
    RectTransform _damageTransform;

void Start()
	{
		
	}

	public void StartInit()
	{
		m_buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
		m_damage = transform.Find("health_val").GetComponent<Text>();
		m_greenBar = transform.Find("health_bar").gameObject;
		m_greenGradient = transform.Find("health_gradient").gameObject;
		m_damageRecordLine = transform.Find("damage_record").gameObject;
		m_recordBar = transform.Find("record_bar").gameObject;
		m_weapons1 = transform.Find("weapons_1").gameObject;
		m_newWeapons = transform.Find("new_weapons").GetComponent<NewWeapons>();
		m_record = transform.Find("record").gameObject;

        _damageGradient = m_greenGradient.GetComponent<DamageGradient>();
        _recordBarTransform = m_recordBar.transform;
        _greenBarTransform = m_greenBar.transform as RectTransform;
        _damageTransform = m_damage.transform as RectTransform;
    }

    /// <summary>
    /// Nothing is drawn until a ragdoll is attached; Update does nothing while it is null.
    /// </summary>
    public void Init(Ragdoll ragdoll)
	{
		m_ragdoll = ragdoll;
	}

	/// <summary>
	/// UpdateRecordPos runs before the ragdoll is cleared because it returns early on null. The
	/// text and both bars are then reset.
	/// </summary>
	public void Stop()
	{
		UpdateRecordPos(false);
		m_ragdoll = null;
		m_damage.text = string.Empty;
		SetPrc(0, 0);
	}

	void Update()
	{
        if (m_ragdoll)
		{
			int hp = m_ragdoll.GetTotalHealth();
			float dmg = m_ragdoll.GetTotalDamage();

            // The gradient blinks only on frames where the damage value has changed.
            if (dmg != m_damageVal)
            {
                m_damageVal = dmg;
                _damageGradient.Blink();
            }

            // With 1000 health, a record of 300 and 450 damage: prc = 300/1000 = 0.3 and recordPrc
            // = 150/1000 = 0.15. With 200 damage: prc = 0.2 and recordPrc = 0.
            float dmgMinRecord = Mathf.Min(m_damageVal, m_damageRecord);
			float prc = dmgMinRecord / hp;

			float recordPrc = 0f;
			if (m_damageVal > m_damageRecord)
			{
				recordPrc = (m_damageVal - m_damageRecord) / hp;
			}
            
			m_damage.text = string.Empty + (int)m_damageVal;
			SetPrc(prc, recordPrc);
		}
	}

    public void HideRecordPos()
    {
        // x = -20 places the record line just left of the bar's start.
        m_damageRecordLine.transform.localPosition = new Vector2(-20, m_damageRecordLine.transform.localPosition.y);
    }

    /// <summary>
    /// A new record is reported to GameMode, the line is moved, and money is paid unless
    /// onlyMoveBar is set or the game is in sandbox. forceUpdatePos resets the shown damage to the
    /// stored record and moves the line without reporting anything.
    /// </summary>
    public void UpdateRecordPos(bool onlyMoveBar = false, bool forceUpdatePos = false)
	{
        if (m_ragdoll == null) { return; }

        if (forceUpdatePos)
        {
			m_damageVal = m_damageRecord;
		}

		if (m_damageVal > m_damageRecord || forceUpdatePos)
		{
            if (!forceUpdatePos)
            {
                GameMode.UpdateDamageRecord((int) m_damageVal);
				m_damageRecord = m_damageVal;                
            }
            
            // With 450 damage, 1000 health and a 1600-wide bar, the line sits at 720. Damage above
            // the health clamps it to the bar's end.
            float pos = m_damageVal / m_ragdoll.GetTotalHealth() * _greenBarTransform.rect.width;
            if (pos > _greenBarTransform.rect.width)
            {
                pos = _greenBarTransform.rect.width;
            }

			m_damageRecordLine.transform.localPosition = new Vector2(pos, m_damageRecordLine.transform.localPosition.y);

			float h = m_ragdoll.GetTotalHealth();
			// The percent is not clamped, so it can exceed 1 when damage outweighs health.
			float percent = m_damageVal / h;

            if (GameMode.GetInSandbox()) { onlyMoveBar = true; }

            if (!onlyMoveBar)
			{
				int money = PlayerMoney.GiveMoneyForDamageRecord(percent);
                    
                m_record.GetComponent<DamageRecord>().SetXPos(pos, money);
			}
		}
	}

	/// <summary>
	/// The record bar starts where the green bar ends, and the gradient and damage text sit at
	/// their combined end. With a width of 1600, prc 0.3 and recordPrc 0.15: the record bar starts
	/// at 480, the gradient sits at 720 and the text at 700, but the text never goes left of its
	/// own width.
	/// </summary>
	void SetPrc(float prc, float recordPrc)
	{
		_greenBarTransform.localScale = new Vector3(prc, _greenBarTransform.localScale.y, _greenBarTransform.localScale.z);
		float pos = prc * _greenBarTransform.rect.width;

		float grad = (prc + recordPrc) * _greenBarTransform.rect.width;
		m_greenGradient.transform.localPosition = new Vector3(grad, m_greenGradient.transform.localPosition.y, m_greenGradient.transform.localPosition.z);
		float newPosX = Mathf.Max(_damageTransform.rect.width, grad - 20f);
		_damageTransform.localPosition = new Vector3(newPosX, _damageTransform.localPosition.y, _damageTransform.localPosition.z);

		_recordBarTransform.localScale = new Vector3(recordPrc, _recordBarTransform.localScale.y, _recordBarTransform.localScale.z);
		_recordBarTransform.localPosition = new Vector3(pos, _recordBarTransform.localPosition.y, _recordBarTransform.localPosition.z);

        CheckOpenedWeapons(grad);
    }

    public int GetRecordDamage()
    {
		return (int)m_damageRecord;
	}

	public float GetRecordPosX()
	{
		return m_damageRecordLine.transform.localPosition.x;
	}

	public void SetRecordDamage(int val, bool addNewWeaponBlink = true, bool fromLoadGame = false)
	{
		m_damageRecord = val;

		// The line is scaled against a fixed maximum, not the ragdoll's health. 8050 damage gives
		// 0.5, which is half the bar width.
		float max = 16100f;
        if (GameMode.GetInSandbox()) { max = 80500f; }
        float recordPrc = m_damageRecord / max;
		// this is for weapons buy
		if (recordPrc > 1f)
		{
			recordPrc = 1f;
		}

        if (fromLoadGame)
        {
            // Only a load restores the record money fraction; other calls leave it unchanged.
            PlayerMoney.SetCurrRecordMoneyPrc(recordPrc);
        }
        float pos = recordPrc * _greenBarTransform.rect.width;
		m_damageRecordLine.transform.localPosition = new Vector3(pos, m_damageRecordLine.transform.localPosition.y, m_damageRecordLine.transform.localPosition.z);

        if (!GameMode.GetInSandbox())
        {
            // Icons the restored record has passed are unlocked without the popup animation.
            CheckOpenedWeapons(pos, false, addNewWeaponBlink);
        }
	}

	/// <summary>
	/// Each active icon whose x is at or left of x is opened in BuildingGUI and then switched off,
	/// so it is never opened twice. The walk uses activeInHierarchy, so nothing unlocks while the
	/// weapons bar is hidden.
	/// </summary>
	void CheckOpenedWeapons(float x, bool addOpenAnimation = true, bool addNewWeaponBlink = true)
	{
		GameObject weaponsParent = m_weapons1;
        for (int i = 0; i < weaponsParent.transform.childCount; i++)
		{
			GameObject weapon = weaponsParent.transform.GetChild(i).gameObject;
            if (weapon.activeInHierarchy)
			{
				float weaponPos = weapon.transform.localPosition.x;

				if (x >= weaponPos)
				{
					WeaponUnlockIcon icon = weapon.GetComponent<WeaponUnlockIcon>();					
					m_buildingGUI.OpenWeapon(icon.m_weaponId, addNewWeaponBlink);

					// The popup's x is 15 past the bar end and is kept between 142 and 1725.
					float pos = x + 15f;
                    if (pos < 142f) { pos = 142f; }
                    if (pos > 1725f) { pos = 1725f; }
                    weapon.SetActive(false);

                    if (addOpenAnimation)
					{
                        UISounds.NewWeaponOpen();
                        Image img = weapon.GetComponent<Image>();
						string weaponName = m_buildingGUI.GetWeaponNameById(icon.m_weaponId);
						m_newWeapons.AddWeapon(weaponName, img, pos);
						// With the animation on, only the first passed icon unlocks per call, and
						// the next one waits for the next SetPrc. Without it, every passed icon
						// unlocks in one call.
						break;
					}
				}
			}
		}
	}

	public void ShowWeaponsBar()
	{
        m_weapons1.SetActive(true);
    }

	public void HideWeaponsBar()
	{
		m_weapons1.SetActive(false);
    }
}
