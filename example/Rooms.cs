using UnityEngine;
using UnityEngine.UI;
using static Kit;

/// <summary>
/// The load-room menu with its room buttons and weapon checks, the lock overlays of the full
/// version's weapons on the palette, and the full version's buy button.
/// </summary>
public static partial class Scenes
{
	static void BuildRoomsAndShop(GameObject canvas)
	{
		// Closed until its button opens it; every opening lists the saved rooms again.
		GameObject rooms = Ui("LoadRoomGUI", canvas);
		rooms.SetActive(false);
		Label("caption", rooms);
		Path(rooms, "rooms_list/panel/list", true);
		GameObject info = Ui("room_info", rooms);
		foreach (string s in new[] { "weapons_check", "upgrades_check" }) Checker(Ui(s, info));
		foreach (string s in new[] { "name", "cost_dollars", "need_weapons", "need_upgrades" }) Label(s, info);
		Ui("image", info, typeof(Image));
		Label("Text", Ui("delete", info, typeof(Image), typeof(Button)));
		GameObject load = Ui("load", info, typeof(Image), typeof(Button));
		Label("Text", load);
		Label("money_info", load);
		Label("Text", Path(rooms, "share_menu/back", true));
		Label("Text", Ui("back", rooms, typeof(Button)));
		LoadRoomGUI gui = rooms.AddComponent<LoadRoomGUI>();
		gui.m_roomButtonPrefab_mobile = Kit.Prefab("room_button", b => { Label("Text", b); Ui("selection", b); b.AddComponent<RoomSelectButton>(); }, typeof(RectTransform), typeof(Image), typeof(Button));
		gui.m_roomButtonPrefab = gui.m_roomButtonPrefab_mobile;

		// The palette's tabs are the building screen's children; the overlays go beside the buttons.
		GameObject building = canvas.transform.Find("BuildingGUI_holder/BuildingGUI_mobile").gameObject;
		Fields.Set(building.AddComponent<LockWeaponForMobile>(), "m_lockPref", Kit.Prefab("lock", l => { }, typeof(RectTransform), typeof(Image)));
		Ui("b_full_version", building, typeof(Image), typeof(Button), typeof(TestIAPButtonComponent));
	}

	/// <summary>A weapon check: the icon it shows for each weapon missing, and every weapon's picture.</summary>
	static void Checker(GameObject g)
	{
		WeaponsChecker checker = g.AddComponent<WeaponsChecker>();
		checker.m_iconPrefab = Kit.Prefab("icon", i => { }, typeof(RectTransform), typeof(Image));
		for (int id = 0; id < GameSave.WEAPONS_COUNT; id++) checker.m_weaponIcons.Add(Blank("icon_" + id));
	}
}
