/*
 * Lists saved rooms as buttons, shows the chosen room's preview, cost and weapon and upgrade
 * requirements, and loads or deletes that room. OnEnable runs Init once, rebuilds the list from
 * GameSave and hooks UpdateText to language changes, and OnDisable unhooks it. A list button calls
 * SelectRoom, which stores the save path and preview path that LoadSelectedRoom and
 * DeleteSelectedRoom then act on. After a load in cloud mode, Update counts frames down and then
 * saves a screenshot under the room's name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LoadRoomGUI : MonoBehaviour {
	public GameObject m_roomButtonPrefab;
	public GameObject m_roomButtonPrefab_mobile;

	private GameObject m_list;
	private GameObject m_roomInfo;
	private GameObject m_shareRoomMenu;

	private List<GameObject> m_elements;
	private bool m_inited;

	private Text m_selectedRoomName;
	private Text m_selectedRoomCostDollars;
	private Text m_shareDescription;

	private Text m_tLoadRoom;
	private Text m_tLocal;
	private Text m_tCloud;
	private Text m_tNeedWeapons;
	private Text m_tNeedUpgrades;
	private Text m_tLoad;
	private Text m_tShare;
	private Text m_tShare2;
	private Text m_tDelete;
	private Text m_tBack;
	private Text m_tBack2;

	private GameObject m_loadRoom;
	private GameObject m_loadRoomCost;
	private GameObject m_shareRoom;
	private GameObject m_deleteRoom;

	private Image m_roomPreview;
	private Sprite m_previewSprite;
	private Button m_localRooms;
	private Button m_cloudRooms;
	private WeaponsChecker m_weaponsCheck;
	private WeaponsChecker m_upgradesCheck;
	
	/// <summary>
	/// Set by SelectRoom; while it is an empty string no room is chosen, and load and delete leave
	/// every room untouched.
	/// </summary>
	private string m_selectedRoomPath = string.Empty;
	private string m_selectedRoomImgPath = string.Empty;

	private BuildingGUI m_buildingGUI;
	private UpgradesGUI m_upgradesGUI;

	/// <summary>
	/// List modes: ShowLocalRooms sets M_LOCAL, and SelectRoom and LoadSelectedRoom add the SUB_ADD
	/// suffix to preview and screenshot names only in M_CLOUD.
	/// </summary>
	private const int M_NONE = -1;
	private const int M_LOCAL = 1;
	private const int M_CLOUD = 2;

	private string SUB_ADD = "sub";
	private int m_mode = M_NONE;
	/// <summary>
	/// Frames left before the screenshot is saved; zero means none is pending.
	/// </summary>
	private int m_screenshotIn = 0;
	private string m_screenshotName = string.Empty;
	private static bool CLOUD_SYNCED = false;

	/// <summary>
	/// Looks up child objects by fixed names, so a renamed child makes Find return null and the
	/// chained calls throw. Runs once, from the first OnEnable, so that UpdateText and the list
	/// methods have the fields they use.
	/// </summary>
	private void Init(){
		m_list = transform.Find("rooms_list").Find("panel").Find("list").gameObject;
		m_elements = new List<GameObject>();

		m_roomInfo = transform.Find("room_info").gameObject;
		m_roomInfo.SetActive(false);

		m_weaponsCheck = m_roomInfo.transform.Find("weapons_check").GetComponent<WeaponsChecker>();
		m_upgradesCheck = m_roomInfo.transform.Find("upgrades_check").GetComponent<WeaponsChecker>();

		m_deleteRoom = m_roomInfo.transform.Find("delete").gameObject;
		m_loadRoom = m_roomInfo.transform.Find("load").gameObject;
		m_loadRoomCost = m_loadRoom.transform.Find("money_info").gameObject;

		m_selectedRoomName = m_roomInfo.transform.Find("name").GetComponent<Text>();
		m_selectedRoomCostDollars = m_roomInfo.transform.Find("cost_dollars").GetComponent<Text>();

		m_roomPreview = m_roomInfo.transform.Find("image").GetComponent<Image>();
		
		m_tLoadRoom = transform.Find("caption").GetComponent<Text>();
		
		m_tNeedWeapons = m_roomInfo.transform.Find("need_weapons").GetComponent<Text>();
		m_tNeedUpgrades = m_roomInfo.transform.Find("need_upgrades").GetComponent<Text>();


		m_tLoad = m_roomInfo.transform.Find("load").Find("Text").GetComponent<Text>();
		
		m_tBack2 = transform.Find("share_menu").Find("back").Find("Text").GetComponent<Text>();
		
		m_tDelete = m_roomInfo.transform.Find("delete").Find("Text").GetComponent<Text>();
		m_tBack = transform.Find("back").Find("Text").GetComponent<Text>();

		UpdateText();
	}

	/// <summary>
	/// LoadSelectedRoom sets the countdown to 5, so the screenshot is saved on the fifth Update
	/// after the load call rather than in the same frame.
	/// </summary>
	private void Update() {
		if (m_screenshotIn > 0) {
			m_screenshotIn--;
			if (m_screenshotIn == 0) {
				ScreenshotCamera screenshotCam = GameObject.Find("ScreenshotCamera").GetComponent<ScreenshotCamera>();
				screenshotCam.SaveScreenshot(m_screenshotName);
			}
		}
	}

	/// <summary>
	/// Init must run before ShowLocalRooms and UpdateText, which use the fields it fills.
	/// </summary>
	public void OnEnable(){				
		if(!m_inited){
			m_inited = true;
			Init();
		}

		ShowLocalRooms();
		
		GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogScreen("Load Room Menu");
		// Removed again in OnDisable, so repeated enables do not stack handlers.
		Localization.Instance.OnChangeLang += UpdateText;
	}
	
	/// <summary>
	/// Destroys the current buttons and builds one per entry from GameSave.GetRoomsList, always
	/// from the mobile prefab; each button receives its file entry through RoomSelectButton.Init.
	/// </summary>
	public void ShowLocalRooms(){
		m_mode = M_LOCAL;

		List<string> files = GameSave.GetRoomsList();

		DestroyAllElements();

		for(int i = 0; i < files.Count; ++i){
			GameObject newButton = null;

			newButton = Instantiate(m_roomButtonPrefab_mobile, m_list.transform);
			// Z is reset to 0 and scale to 1 so the instance sits flat in the list whatever the
			// prefab's stored transform.
			newButton.transform.localPosition = new Vector3(newButton.transform.localPosition.x, newButton.transform.localPosition.y, 0f);
			newButton.transform.localScale = new Vector3(1f, 1f, 1f);
			newButton.GetComponent<RoomSelectButton>().Init(files[i]);
			m_elements.Add(newButton);
		}
	}
	
	public void ShowWorkshopRooms(){
	}

	public void OnDisable(){
		Localization.Instance.OnChangeLang -= UpdateText;
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so the list is cleared here to drop the
	/// references at once.
	/// </summary>
	private void DestroyAllElements(){
		int size = m_elements.Count;
		for(int i = 0; i < size; ++i){
			Destroy(m_elements[i]);
		}
		
		m_elements.Clear();
	}
	
	/// <summary>
	/// Called with a room's save path and display name.
	/// </summary>
	public void SelectRoom(string path, string name){
		// Each button's RoomSelectButton state is reset before the new room is taken.
		for(int i = 0; i < m_elements.Count; ++i){
			m_elements[i].GetComponent<RoomSelectButton>().Reset();
		}

		m_selectedRoomPath = path;
		string previewSuffix = string.Empty;
		if(m_mode == M_CLOUD){
			previewSuffix = "_" + SUB_ADD;
		}
		// Example: name "Lab" in cloud mode gives persistentDataPath + "/Lab_sub.png"; in local
		// mode it gives "/Lab.png".
		m_selectedRoomImgPath = Application.persistentDataPath + "/" + name + previewSuffix + ".png";

		// The last preview's texture and sprite are freed before the next one is shown.
		if(m_previewSprite != null){
			Destroy(m_previewSprite.texture);
			Destroy(m_previewSprite);
		}
		if (File.Exists(m_selectedRoomImgPath)){
			Texture2D texture = null;
			byte[] fileData;
			
			fileData = File.ReadAllBytes(m_selectedRoomImgPath);
			// The 2x2 size is only a starting size; LoadImage resizes the texture to the PNG's
			// real size, which the sprite rect then reads, and new Vector2() puts the pivot at the
			// bottom-left corner.
			texture = new Texture2D(2, 2);
			texture.LoadImage(fileData);	
			
			Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2());
			m_roomPreview.sprite = sprite;
			m_previewSprite = sprite;
		}
		else{
			// With no preview file the image is cleared; the old sprite was already destroyed
			// above.
			m_roomPreview.sprite = null;
		}

		// The building and upgrades panels are fetched from the Canvas's GUIManager on the first
		// selection and kept for later ones.
		if(m_buildingGUI == null) m_buildingGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetBuildingGUI();
		if(m_upgradesGUI == null) m_upgradesGUI = GameObject.Find("Canvas").GetComponent<GUIManager>().GetUpgradesGUI();

		int costDollars = GameSave.GetRoomCost(path);
		SetRoomInfo(name, costDollars);

		// Weapons the room uses are compared with the weapons the player has opened, and upgrades
		// with the player's upgrade levels; both results decide whether the load button works.
		bool[] usedWeapons = GameSave.GetUsedWeapons(path);
		bool[] canBuildThis = m_buildingGUI.GetOpenedWeapons();
		m_weaponsCheck.UpdateIcons(canBuildThis, usedWeapons);

		List<int> usedUpgrades = GameSave.GetUsedUpgrades(path);
		List<int> userUpgradesLevels = m_upgradesGUI.GetWeaponLevelsAsList();
		m_upgradesCheck.UpdateIconsFromLists(userUpgradesLevels, usedUpgrades);

		UpdateLoadRoomButtonAvaible(costDollars, m_weaponsCheck.CanBeLoaded(), m_upgradesCheck.CanBeLoaded());
	}
	
	private void SetRoomInfo(string name, int costDollars){
		m_roomInfo.SetActive(true);
		
		m_selectedRoomName.text = name;
		m_selectedRoomCostDollars.text = "$" + costDollars;
	}
	
	/// <summary>
	/// The info panel is hidden after loading; in cloud mode the screenshot countdown starts with
	/// the room name plus "_sub", the same form as the cloud preview file name without ".png".
	/// </summary>
	public void LoadSelectedRoom(){
		if(m_selectedRoomPath != string.Empty){
			GameSave.LoadRoom(m_selectedRoomPath);
			m_roomInfo.SetActive(false);
			
			if(m_mode == M_CLOUD){
				m_screenshotIn = 5;
				m_screenshotName = m_selectedRoomName.text + "_" + SUB_ADD;
			}
		}
	}
	
	public void DeleteSelectedRoom(){
		if(m_selectedRoomPath != string.Empty)
		{
			// Both the save path and its preview image path go to GameSave.DeleteRoom.
			GameSave.DeleteRoom(m_selectedRoomPath, m_selectedRoomImgPath);			
			m_roomInfo.SetActive(false);
		}

		// The list is rebuilt even when no room was selected.
		ShowLocalRooms();
	}

	public void ShowShareRoom(){
	}

	public void HideShareRoom(){
	}

	public void ShareRoom(){
	}

	/// <summary>
	/// Starts from an enabled button with the cost label hidden, which is what sandbox mode keeps.
	/// Outside sandbox the current room's setup cost plus the player's dollars count as available
	/// money. Example: setup 300, dollars 200 and room cost 600 give diff -100, so the button is
	/// disabled and shows "- $100".
	/// </summary>
	private void UpdateLoadRoomButtonAvaible(int cost, bool weaponsCheck, bool upgradesCheck){
		m_loadRoomCost.SetActive(false);
		m_loadRoom.GetComponent<Button>().interactable = true;

		if(GameMode.GetInSandbox() == false){
			PlacementGrid grid = GameObject.Find("PlacementGrid").GetComponent<PlacementGrid>();

			int roomCost = grid.GetCurrentRoomSetupCost();
			
			int total = roomCost + PlayerMoney.GetDollars();
			int diff = total - cost;			
			
			if(diff>=0 && upgradesCheck && weaponsCheck)
				m_loadRoom.GetComponent<Button>().interactable = true;
		 	
			if(diff<0)
			{
				m_loadRoom.GetComponent<Button>().interactable = false;
				m_loadRoomCost.SetActive(true);
				m_loadRoomCost.GetComponent<Text>().text = "- $" + Mathf.Abs(diff);				
			}

			// A missing weapon or upgrade disables loading whatever the money.
			if(!upgradesCheck || !weaponsCheck)
				m_loadRoom.GetComponent<Button>().interactable = false;			
		}		
	}

	/// <summary>
	/// Each label is looked up in the current language and upper-cased; called from Init and on
	/// every language change.
	/// </summary>
	private void UpdateText() {
		m_tLoadRoom.text = Localization.GetText("load_room", Localization.currentLanguage).ToUpper();

		m_tNeedWeapons.text = Localization.GetText("t_need_weapons", Localization.currentLanguage).ToUpper();
		m_tNeedUpgrades.text = Localization.GetText("t_need_upgrades", Localization.currentLanguage).ToUpper();

		m_tLoad.text = Localization.GetText("t_load", Localization.currentLanguage).ToUpper();

		m_tBack2.text = Localization.GetText("t_back", Localization.currentLanguage).ToUpper();

		m_tDelete.text = Localization.GetText("t_delete", Localization.currentLanguage).ToUpper();
		m_tBack.text = Localization.GetText("t_back", Localization.currentLanguage).ToUpper();
	}
}
