using UnityEngine;
using System.Collections;

/// <summary>
/// The game on the scene object "Game": holds the managers the other scripts reach through
/// instance, sets up the ragdoll, and runs the round between building mode and play mode.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game instance;

	// "build", "play" or "fatality"; read by the weapons and managers.
	public static string state = Const.GAME_STATE_BUILDING;

	public DecalManager decalManager;
	public FatalityManager fatalityManager;
	public DamagesManager damagesManager;
	public GUIManager guiManager;
	public PlacementGrid placementGrid;

	// Template of the ragdoll: a new one is made for every round, numbered by m_ragdollId.
	public GameObject m_ragdollPrefab;
	public Vector3 m_ragdollStartPos;

	// Applied to Time.timeScale every frame; the speed buttons and the fatality scenes set it.
	public float m_timeSpeed = 1.0f;

	// This start's number, one more than the count saved at the last quit.
	public int countStarts;

	private Ragdoll m_ragdoll;
	private int m_ragdollId;

	private const string SANDBOX_MODE_KEY = "sandboxMode";

	void Awake()
	{
		// Set before any Start: RagdollPart and Stake read it there.
		instance = this;

		decalManager = GameObject.Find("DecalManager").GetComponent<DecalManager>();
		fatalityManager = GameObject.Find("FatalityManager").GetComponent<FatalityManager>();
		damagesManager = GameObject.Find("DamagesManager").GetComponent<DamagesManager>();
		guiManager = GameObject.Find("Canvas").GetComponent<GUIManager>();
		placementGrid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

		countStarts = PlayerPrefs.GetInt("countStarts") + 1;

		state = Const.GAME_STATE_BUILDING;
		m_timeSpeed = 1.0f;

		// The mode chosen with the sandbox button holds for this whole start: HideIfInSandbox and
		// the screens read it once.
		GameMode.SetInSandbox(GameSave.IsSandboxOpened() && PlayerPrefs.GetInt(SANDBOX_MODE_KEY) == 1);

		// Every other member of GUIManager needs Init first, and the ragdoll parts reach it in Start.
		guiManager.Init();
		// The upgrades bought come back before any weapon reads its level.
		guiManager.GetUpgradesGUI().SetWeaponLevels(GameSave.GetUpgrades());

		if (GameMode.GetInSandbox())
		{
			guiManager.GetBaseGUI().ShowSendboxLabel();
		}
		else
		{
			guiManager.GetBaseGUI().HideSendboxLabel();
		}
	}

	/// <summary>
	/// The sandbox button: chooses the mode of the next start; refused until the first fatality has
	/// opened sandbox.
	/// </summary>
	public void ChooseSandbox(bool sandbox)
	{
		if (GameSave.IsSandboxOpened())
		{
			PlayerPrefs.SetInt(SANDBOX_MODE_KEY, sandbox ? 1 : 0);
		}
	}

	void Start()
	{
		if (FullStartsManager.instance != null)
		{
			FullStartsManager.instance.SetCountStarts(countStarts);
		}

		StartCoroutine(SetUpFirstRagdoll());
	}

	/// <summary>
	/// Waits one frame so that every part and manager has run its Start (the helmet manager, the
	/// parts' rigidbodies) before the ragdoll is set up.
	/// </summary>
	IEnumerator SetUpFirstRagdoll()
	{
		yield return null;

		Ragdoll existing = GameObject.Find("ragdoll").GetComponent<Ragdoll>();
		SetUpRagdoll(existing);

		// The saved record places the record line and reopens the weapons it has passed.
		guiManager.GetHealthGUI().SetRecordDamage(GameMode.GetDamageRecord(), false, true);
		guiManager.GetBaseGUI().SetVisibleAchievements(3);
		// A first drop broken off by quitting asks for the start again.
		AdvanceTutorial(GameSave.STEP_4, GameSave.STEP_3);
		ShowTutorialStage();
	}

	/// <summary>
	/// Shows the saved tutorial step, which also brings the start button back; without a tutorial
	/// (sandbox) the start button is shown.
	/// </summary>
	private void ShowTutorialStage()
	{
		if (GameMode.GetInSandbox())
		{
			guiManager.GetBuildingGUI().ShowStartGame();
		}
		else
		{
			guiManager.SetTutorialStage2(GameSave.GetTutorialProgress());
		}
	}

	/// <summary>
	/// The tutorial steps that a round passes: the first drop (STEP_3 to STEP_4), its end (STEP_4
	/// to STEP_5), and the first crystal after the player started again (STEP_8 to STEP_9).
	/// </summary>
	private void AdvanceTutorial(int from, int to)
	{
		if (!GameMode.GetInSandbox() && GameSave.GetTutorialProgress() == from)
		{
			GameSave.SetTutorialProgress2(to);
		}
	}

	void Update()
	{
		Time.timeScale = m_timeSpeed;
	}

	private void SetUpRagdoll(Ragdoll ragdoll)
	{
		m_ragdoll = ragdoll;
		m_ragdoll.Init();
		m_ragdoll.SetId(++m_ragdollId);
		SkinManager.instance.SetCurrentSkin(false);
		guiManager.GetHealthGUI().Init(m_ragdoll);
	}

	public Ragdoll GetRagdoll()
	{
		return m_ragdoll;
	}

	public Vector3 GetRagdollPos()
	{
		return m_ragdoll.GetPos();
	}

	public void ZeroG()
	{
		m_ragdoll.ZeroG();
	}

	public void ReduceZeroG()
	{
		m_ragdoll.ReduceZeroG();
	}

	/// <summary>
	/// The start button's action: the weapons attack and the ragdoll drops.
	/// </summary>
	public void StartRound()
	{
		if (state != Const.GAME_STATE_BUILDING || m_ragdoll == null)
		{
			return;
		}

		state = "play";

		guiManager.StartGame();
		guiManager.ShowGUI(GUIManager.INGAME_GUI);
		guiManager.InitDamageStats();

		placementGrid.AllWeaponsPlayMode();
		m_ragdoll.Drop();

		AdvanceTutorial(GameSave.STEP_3, GameSave.STEP_4);
		if (!GameMode.GetInSandbox() && GameSave.GetTutorialProgress() == GameSave.STEP_4)
		{
			guiManager.SetTutorialStage2(GameSave.STEP_4);
		}
	}

	/// <summary>
	/// Called by the ragdoll once it has lain still and undamaged, and by the stop button: the
	/// record is taken, the weapons go back to building mode and a new ragdoll hangs in place.
	/// </summary>
	public void RoundEnd()
	{
		// A fatality scene ends with its round, once the ragdoll lies still (no damage is dealt
		// during the scene).
		if (state == "fatality")
		{
			// The first finished scene opens sandbox mode, and the player is told so.
			bool sandboxOpened = GameSave.IsSandboxOpened();
			fatalityManager.DestroyCurrFatality();
			if (!sandboxOpened && GameSave.IsSandboxOpened())
			{
				guiManager.ShowSandboxOpen();
			}
		}
		else if (state != "play")
		{
			return;
		}

		state = Const.GAME_STATE_BUILDING;
		Achievement131.Progress(m_ragdoll.GetTotalDamage());

		HealthGUI healthGUI = guiManager.GetHealthGUI();
		healthGUI.UpdateRecordPos();
		healthGUI.Stop();
		guiManager.UpdateDamageStats();

		placementGrid.AllWeaponsBuildingMode();
		guiManager.ShowGUI(GUIManager.BUILDING_GUI);
		FatalitySound.BuildingMode();

		AdvanceTutorial(GameSave.STEP_4, GameSave.STEP_5);
		if (PlayerMoney.GetEuros() > 0)
		{
			AdvanceTutorial(GameSave.STEP_8, GameSave.STEP_9);
		}
		ShowTutorialStage();

		ResetRagdoll();
	}

	/// <summary>
	/// The used ragdoll is replaced by a fresh one from the template; it is renamed first because
	/// the parts find their ragdoll by the name "ragdoll".
	/// </summary>
	private void ResetRagdoll()
	{
		GameObject old = m_ragdoll.gameObject;
		old.name = "ragdoll_old";
		Destroy(old);

		GameObject ragdoll = Instantiate(m_ragdollPrefab, m_ragdollStartPos, Quaternion.identity) as GameObject;
		ragdoll.name = "ragdoll";
		m_ragdoll = null;
		StartCoroutine(SetUpNewRagdoll(ragdoll.GetComponent<Ragdoll>()));
	}

	IEnumerator SetUpNewRagdoll(Ragdoll ragdoll)
	{
		// The new parts run their Start at the next frame.
		yield return null;

		SetUpRagdoll(ragdoll);
	}
}
