/*
 * Drives the mobile canvas layout. Init switches off every "_pc" variant under each holder, keeps
 * the "_mobile" ones, caches them, initialises the child GUIs and opens the building screen.
 * ShowGUI then switches between the building and in-game screens. The Show/Hide pairs open the
 * damage and upgrades panels and make the placement grid ignore selection until they close.
 * Opening and closing these panels moves the tutorial progress stored in GameSave forward, and
 * SetTutorialStage2 shows the matching tutorial child. Init must run before any other method,
 * because the others read the fields it sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
	public GameObject m_tutorialPrefab_pc;
	/// <summary>
	/// Instantiated under tutorial_holder by CreateTutorial; its children named "1" to "7" are the
	/// tutorial stages switched by SetTutorialStage2.
	/// </summary>
	public GameObject m_tutorialPrefab_mobile;
 
	GameObject m_buildingGUI;
	GameObject m_ingameGUI;
	GameObject m_damageGUI;
	GameObject m_upgradesGUI;
	GameObject m_healthGUI;
	BaseGUI m_baseGUI;
	/// <summary>
	/// The four grid overlays are shown only on the building screen and hidden on the in-game one.
	/// </summary>
	GameObject m_grid1;
	GameObject m_grid2;
	GameObject m_grid3;
	GameObject m_grid4;
	GameObject m_bSelectRotation;
	GameObject m_upgradesButton;
	GameObject m_doors;
	/// <summary>
	/// Null until CreateTutorial instantiates the prefab, which it never does in sandbox; ShowGUI
	/// checks it before toggling.
	/// </summary>
	GameObject m_tutorial;
	GameObject m_tutorialHolder;
	GameObject m_weaponPrice;

	Animator m_sandboxOpen;
	Combo m_combo;
	Camera m_cam;

	TotalAchievementsProgress m_achievementsProgress;
	GameObject m_speedGameGUI;
	PlacementGrid m_grid;

	/// <summary>
	/// Values for ShowGUI; any other value leaves both screens and all grids hidden.
	/// </summary>
	public const int BUILDING_GUI = 1;
	public const int INGAME_GUI = 2;

	public void Init()
	{
         
        m_damageGUI = transform.Find("DamageGUI").gameObject;
        transform.Find("TotalAchievementsProgress_holder").Find("TotalAchievementsProgress_pc").gameObject.SetActive(false);
        // Moves the achievements holder to a fixed canvas position for the mobile layout.
        RectTransform t = transform.Find("TotalAchievementsProgress_holder") as RectTransform;
        t.localPosition = new Vector3(-960f, 450f, 0f);
        m_achievementsProgress = transform.Find("TotalAchievementsProgress_holder").Find("TotalAchievementsProgress_mobile").GetComponent<TotalAchievementsProgress>();
        transform.Find("BaseGUI_holder").Find("BaseGUI_pc").gameObject.SetActive(false);
        transform.Find("BaseGUI_holder").Find("BaseGUI_mobile").gameObject.SetActive(false);
        transform.Find("BaseBg").Find("BaseBg_pc").gameObject.SetActive(false);
        transform.Find("BaseBg").Find("BaseBg_mobile").gameObject.SetActive(true);
        m_baseGUI = transform.Find("BaseGUI_holder").Find("BaseGUI_mobile").GetComponent<BaseGUI>();
        m_buildingGUI = transform.Find("BuildingGUI_holder").Find("BuildingGUI_mobile").gameObject;
        transform.Find("BuildingGUI_holder").Find("BuildingGUI_pc").gameObject.SetActive(false);
        transform.Find("SpeedGameGUI_holder").Find("SpeedGameGUI_pc").gameObject.SetActive(false);
        m_speedGameGUI = transform.Find("SpeedGameGUI_holder").Find("SpeedGameGUI_mobile").gameObject;
        m_ingameGUI = transform.Find("IngameGUI_holder").Find("IngameGUI_mobile").gameObject;
        transform.Find("IngameGUI_holder").Find("IngameGUI_pc").gameObject.SetActive(false);
        transform.Find("UpgradesGUI_holder").Find("UpgradesGUI_pc").gameObject.SetActive(false);
        m_upgradesGUI = transform.Find("UpgradesGUI_holder").Find("UpgradesGUI_mobile").gameObject;
        m_doors = transform.Find("doors_holder").Find("doors_mobile").gameObject;
        transform.Find("doors_holder").Find("doors_pc").gameObject.SetActive(false);
        // The mobile variants are switched on only after every pc twin under the same holder has
        // been switched off.
        m_ingameGUI.SetActive(true);
        m_speedGameGUI.SetActive(true);
        m_buildingGUI.SetActive(true);
        m_baseGUI.gameObject.SetActive(true);
        m_achievementsProgress.gameObject.SetActive(true);
        // Both health variants are switched off before the mobile one is switched back on.
        // StartInit looks up BuildingGUI through the Canvas GUIManager, so m_buildingGUI (set
        // above) must already exist.
        transform.Find("HealthGUI_holder").Find("HealthGUI_pc").gameObject.SetActive(false);
        transform.Find("HealthGUI_holder").Find("HealthGUI_mobile").gameObject.SetActive(false);
        m_healthGUI = transform.Find("HealthGUI_holder").Find("HealthGUI_mobile").gameObject;
        m_healthGUI.SetActive(true);
        m_healthGUI.GetComponent<HealthGUI>().StartInit();
        m_healthGUI.transform.localScale = new Vector3(1f, 1f, 1f);
        m_upgradesButton = m_baseGUI.transform.Find("upgrades").gameObject;
        m_combo = transform.Find("combo").GetComponent<Combo>();
        m_weaponPrice = transform.Find("weapon_price").gameObject;
        // Used by UpdateWeaponPricePos to project world positions to the screen.
        m_cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        m_grid1 = transform.Find("grid1").gameObject;
        m_grid2 = transform.Find("grid2").gameObject;
        m_grid3 = transform.Find("grid3").gameObject;
        m_grid4 = transform.Find("grid4").gameObject;
        m_sandboxOpen = transform.Find("sandbox_open").GetComponent<Animator>();
        m_tutorialHolder = transform.Find("tutorial_holder").gameObject;
        m_grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();
        // HideDamageGUI(false, true) plays no sound and skips StopIgnoreSelection, since nothing
        // has called IgnoreSelection yet. Its tutorial check still runs, so a save at STEP_6 moves
        // to STEP_7 here.
        m_damageGUI.SetActive(true);
        HideDamageGUI(false, true);
        DontDestroyOnLoad(this);
        m_doors.SetActive(true);
        // The child GUIs are initialised only after every lookup above, and UpgradesGUI receives
        // this manager and the placement grid.
        m_upgradesGUI.GetComponent<UpgradesGUI>().Init(this, m_grid);
        m_ingameGUI.GetComponent<IngameGUI>().Init();
        m_buildingGUI.GetComponent<BuildingGUI>().Init();
        m_baseGUI.Init();
        // ShowGUI needs the grids, m_upgradesButton and m_baseGUI found above.
        ShowGUI(BUILDING_GUI);
        // Sets the top edge offset of the "back" rect to 205.
        RectTransform r = transform.Find("back").GetComponent<RectTransform>();
        Vector3 offsMax = r.offsetMax;
        offsMax.y = 205;
        r.offsetMax = offsMax;
    }

    public void ShowDamageGUI()
    {
        m_damageGUI.SetActive(true);
        // Tutorial progress 5 moves to STEP_6 when the panel opens, and HideDamageGUI moves 6 on
        // to STEP_7, so the step advances only when the panel is opened and then closed in order;
        // sandbox has no tutorial, so neither step moves there.
        if (!GameMode.GetInSandbox() && GameSave.GetTutorialProgress() == GameSave.STEP_5)
        {
            SetTutorialStage2(GameSave.STEP_6);
            GameSave.SetTutorialProgress2(GameSave.STEP_6);
        }
        UISounds.PlayGuiButton();
        // Grid clicks are ignored while the panel is open; HideDamageGUI undoes this unless it is
        // called from Init.
        m_grid.IgnoreSelection();
    }

    /// <summary>
    /// playSound is false for silent closes. fromGameInit skips StopIgnoreSelection because Init
    /// never called IgnoreSelection.
    /// </summary>
    public void HideDamageGUI(bool playSound = true, bool fromGameInit = false)
    {

        m_damageGUI.SetActive(false);
        if (!GameMode.GetInSandbox() && GameSave.GetTutorialProgress() == GameSave.STEP_6)
        {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(GameSave.STEP_7);
            GameSave.SetTutorialProgress2(GameSave.STEP_7);
        }
        if (playSound)
        {
            UISounds.PlayGuiButton();
        }
        if (!fromGameInit)
        {
            m_grid.StopIgnoreSelection();
        }
    }

    /// <summary>
    /// No-argument variant that closes the panel without a sound and still restores grid selection.
    /// </summary>
    public void HideDamageGUISilent()
    {
        HideDamageGUI(false);
    }

    public void ShowUpgradesGUI()
    {
		// Opening the upgrades panel at tutorial step 9 moves progress to STEP_10.
		if (!GameMode.GetInSandbox() && GameSave.GetTutorialProgress() == GameSave.STEP_9) {
            GameObject.Find("Canvas").GetComponent<GUIManager>().SetTutorialStage2(GameSave.STEP_10);
            GameSave.SetTutorialProgress2(GameSave.STEP_10);
        }
        m_upgradesGUI.SetActive(true);
        m_grid.IgnoreSelection();
        UISounds.PlayGuiButton();
	}

	public void HideUpgradesGUI()
	{
		// The current upgrades are stored before the panel is switched off, and GameSave.Save then
		// writes them out.
		m_upgradesGUI.GetComponent<UpgradesGUI>().SaveCurrentUpgrades();
		m_upgradesGUI.SetActive(false);

		GameSave.Save();
        m_grid.StopIgnoreSelection();
        UISounds.PlayGuiButton();
    }

    public void ShowSpeedGameGUI()
    {
        m_speedGameGUI.SetActive(true);
    }

    public void HideSpeedGameGUI()
    {
        m_speedGameGUI.SetActive(false);
    }

    /// <summary>
    /// Hides both screens, the grids and the tutorial, then shows only what the chosen type needs,
    /// so calling it twice with the same type gives the same result.
    /// </summary>
    public void ShowGUI(int type)
	{
		m_buildingGUI.SetActive(false);
		m_ingameGUI.SetActive(false);

		m_grid1.SetActive(false);
		m_grid2.SetActive(false);
		m_grid3.SetActive(false);
		m_grid4.SetActive(false);

        if (m_tutorial)
        {
            m_tutorial.SetActive(false);
        }

		switch (type)
		{
			default: break;
			case BUILDING_GUI:
				m_buildingGUI.SetActive(true);
				m_grid1.SetActive(true);
				m_grid2.SetActive(true);
				m_grid3.SetActive(true);
				m_grid4.SetActive(true);
				// The tutorial is visible only on the building screen.
				if (m_tutorial)
				{
					m_tutorial.SetActive(true);
				}
                m_upgradesButton.SetActive(true);

				HideSpeedGameGUI();
                    
                // The upgrades button blinks whenever any euros are available to spend.
                if (PlayerMoney.GetEuros() > 0)
                {
                    m_baseGUI.StartUpgradesBlink();
                }
				break;

			case INGAME_GUI:

				
				// Entering play hides the start button, shows the stop button without blinking,
				// and hides the upgrades button.
				m_buildingGUI.GetComponent<BuildingGUI>().HideStartGame();
				m_ingameGUI.SetActive(true);
				m_ingameGUI.GetComponent<IngameGUI>().StopButtonBlink();

                m_upgradesButton.SetActive(false);
                m_baseGUI.StopUpgradesBlink();

                ShowSpeedGameGUI();

				break;
		}
	}

	public void ResetAchievements()
	{
		m_baseGUI.ResetAchievements();
	}

	public void StartGame()
	{
        m_speedGameGUI.GetComponent<SpeedGameGUI>().ReserButtons(true);
        m_baseGUI.StartGame();
	}

	public HealthGUI GetHealthGUI()
	{
		return m_healthGUI.GetComponent<HealthGUI>();
	}

	public BuildingGUI GetBuildingGUI()
	{
		return m_buildingGUI.GetComponent<BuildingGUI>();
	}

    public BaseGUI GetBaseGUI()
    {
		// m_baseGUI is already a BaseGUI, so this returns the BaseGUI on the same object.
		return m_baseGUI.GetComponent<BaseGUI>();
	}

	public UpgradesGUI GetUpgradesGUI()
	{
		return m_upgradesGUI.GetComponent<UpgradesGUI>();
	}

	public IngameGUI GetIngameGUI()
	{
		return m_ingameGUI.GetComponent<IngameGUI>();
	}

	/// <summary>
	/// Returns at once in sandbox or when the tutorial already exists, so setStage matters only on
	/// first creation.
	/// </summary>
	public void CreateTutorial(bool setStage = true)
	{
        if (GameMode.GetInSandbox()) { return; }

        if (m_tutorial == null)
        {
            m_tutorial = UnityEngine.Object.Instantiate(m_tutorialPrefab_mobile, this.transform.Find("tutorial_holder"));
            m_tutorial.transform.localScale = new Vector3(1f, 1f, 1f);

            if (setStage)
            {
                // Shows the stage that matches the saved progress on first creation.
                SetTutorialStage2(GameSave.GetTutorialProgress());
            }
        }
    }

	public void UpdateDamageStats()
	{
		m_damageGUI.GetComponent<DamageGUI>().UpdateStats();
	}

	public void InitDamageStats()
	{
		m_damageGUI.GetComponent<DamageGUI>().InitStats();
	}

	public void SetTutorialStage2(int stage)
	{
		// Passes false so that CreateTutorial does not call back into this method. Callers that
		// could run in sandbox check GameMode first, because there CreateTutorial leaves
		// m_tutorial null.
		if (m_tutorial == null)
		{
			CreateTutorial(false);
		}
        
		// Every stage child is hidden and the start button removed first, so each case only turns
		// on what its stage needs.
		m_tutorial.transform.Find("1").gameObject.SetActive(false);
		m_tutorial.transform.Find("2").gameObject.SetActive(false);
		m_tutorial.transform.Find("3").gameObject.SetActive(false);
		m_tutorial.transform.Find("4").gameObject.SetActive(false);
        m_tutorial.transform.Find("5").gameObject.SetActive(false);
        m_tutorial.transform.Find("6").gameObject.SetActive(false);
        m_tutorial.transform.Find("7").gameObject.SetActive(false);

        GetBuildingGUI().HideStartGame();

        // Mapping: STEP_0 shows child "1"; STEP_1 and STEP_2 show "2" with and without its
        // selection marker; STEP_3 shows "3"; STEP_5 shows "5"; STEP_7 shows "6"; STEP_9 shows
        // "7".
        switch (stage)
        {
            case GameSave.STEP_0: 
                m_tutorial.transform.Find("1").gameObject.SetActive(true);
                break;

            case GameSave.STEP_1: 
                m_tutorial.transform.Find("2").gameObject.SetActive(true);
                m_tutorial.transform.Find("2").Find("selection").gameObject.SetActive(true);
                break;

            case GameSave.STEP_2: 
                m_tutorial.transform.Find("2").gameObject.SetActive(true);
                m_tutorial.transform.Find("2").Find("selection").gameObject.SetActive(false);
                break;

            case GameSave.STEP_3: 
                m_tutorial.transform.Find("3").gameObject.SetActive(true);
                // The start button returns only at steps 3, 8 and 10 and for any value outside the
                // listed steps.
                GetBuildingGUI().ShowStartGame();
                break;

            case GameSave.STEP_4: 
                m_tutorial.transform.Find("4").gameObject.SetActive(true);
                // Stage 4 also switches the tutorial root back on in case ShowGUI hid it.
                m_tutorial.SetActive(true);
                break;

            case GameSave.STEP_5: 
                m_tutorial.transform.Find("5").gameObject.SetActive(true);
                break;

            case GameSave.STEP_6: 
                // damage
                break;

            case GameSave.STEP_7: 
                m_tutorial.transform.Find("6").gameObject.SetActive(true);
                break;

            case GameSave.STEP_8: 
                GetBuildingGUI().ShowStartGame();
                break;

            case GameSave.STEP_9: 
                m_tutorial.transform.Find("7").gameObject.SetActive(true);
                break;

            case GameSave.STEP_10: 
                // upgrades
                if (!GameSave.IsSteamAchievementOpened(4))
                {
                    GameSave.OpenSteamAchievement(4, 0, 0, true);
                }
                GetBuildingGUI().ShowStartGame();
                break;

            default: 
                GetBuildingGUI().ShowStartGame();
                break;
        }   
    }

    public void ShowSandboxOpen()
    {
        m_sandboxOpen.SetTrigger("show");
    }

    public void AddDamageStreak(float dmg)
    {
        m_combo.UpdateDamage(dmg);
    }

    public TotalAchievementsProgress GetAchievementProgress()
    {
        return m_achievementsProgress;
    }

    public void ShowWeaponPrice(int price)
    {
        m_weaponPrice.SetActive(true);
        // A price of 250 shows as "$250".
        m_weaponPrice.transform.Find("Text").GetComponent<Text>().text = "$" + price;
    }

    public void HideWeaponPrice()
    {
        m_weaponPrice.SetActive(false);
    }

    /// <summary>
    /// Converts a weapon's world position into the canvas position of the price label.
    /// </summary>
    public void UpdateWeaponPricePos(Vector3 pos, Vector3 offset, float scaleX, float angle)
    {
        // A mirrored weapon (negative scaleX) shifts left by offset.x.
        if (scaleX < 0)
        {
            pos.x -= offset.x;
        }
        // Only exact angles 270 and 90 change the position; for 0, 180 or any other angle, only
        // the mirroring shift applies.
        if (angle == 270f)
        {
            pos.x += offset.y;
            pos.y -= offset.x;
        }
        if (angle == 90f)
        {
            pos.y += offset.x;
        }

        Vector3 screenPoint = m_cam.WorldToScreenPoint(pos);
        // Dividing by GAME_SCALE_X turns screen pixels into canvas units.
        screenPoint /= MainCamera.GAME_SCALE_X;
        if (angle == 270f)
        {
            screenPoint.y -= 40f;
        }
        // Moves the origin to the canvas centre (960, 540), corrected by the grid's X offset and
        // the camera's half Y delta.
        screenPoint.x -= 960f + PlacementGrid.X_CHECK_POS_1 / MainCamera.GAME_SCALE_X;
        screenPoint.y -= 540f + MainCamera.HALF_DELTA_Y;
        m_weaponPrice.transform.localPosition = screenPoint;
    }

    public void HideTutorialHolder()
    {
        // Hiding the holder also hides the tutorial instance, which is its child.
        m_tutorialHolder.SetActive(false);
    }

	public void ShowTutorialHolder()
	{
		m_tutorialHolder.SetActive(true);
	}

	public GameObject GetDoors()
	{
		return m_doors;
	}
}
