/*
 * Builds the game's UI canvas as a tree of named objects, with the children and components each
 * GUI script looks up by name. BuildCanvas gives most screens a holder with a _pc and a _mobile
 * child, and only the mobile one is passed to a Build helper to be filled. Two tables drive the
 * weapon entries. Palette lays out the building tabs and the unlock icons along the health bar,
 * and UpgradeCells lays out the upgrade screen's categories and cells. Most GUI scripts are added
 * only once their children exist, and GUIManager goes on the canvas last.
 */
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
	/// <summary>The palette's tabs and the weapon ids of their buttons (ids as the code's weapon table).</summary>
	public static readonly (string tab, int[] ids)[] Palette =
	{
		("explosives", new[] { 0, 15, 30, 18 }),
		("fireguns", new[] { 4, 5, 14, 6, 19, 28, 7, 31, 24, 33 }),
		("meleeweapons", new[] { 10, 9, 12, 26, 17 }),
		("other", new[] { 1, 11, 21, 13, 8, 29, 32 }),
		("other_2", new[] { 34, 23, 25, 27 }),
	};

	/// <summary>UpgradesGUI's categories and cells, by the names it looks up, with their weapon ids.</summary>
	public static readonly (string category, (string cell, int id)[] cells)[] UpgradeCells =
	{
		("explosives", new[] { ("mine", 0), ("rocket", 15), ("bombs", 30), ("barel", 18) }),
		("fireguns", new[] { ("crossbow", 4), ("minigun", 5), ("firegun", 14), ("gun", 6), ("shotgun", 19), ("laser", 28), ("gravity", 7), ("acid", 31), ("sawgun", 24), ("frost", 33) }),
		("melee", new[] { ("saw", 10), ("axe", 9), ("hook", 12), ("spikes", 26), ("stake", 17) }),
		("other", new[] { ("spring", 1), ("block", 11), ("water", 21), ("lightning", 13), ("teleport", 8), ("zero_g", 29), ("monstro", 32), ("minilaser", 34), ("disco", 23), ("deathray", 25), ("blackhole", 27) }),
	};

	/// <summary>
	/// Sets the health bar's width and also the span that BuildHealthGUI spreads the unlock icons
	/// over, so the icons line up with the bar.
	/// </summary>
	public const float HealthBarWidth = 1000f;

	static void BuildCanvas()
	{
		// A root with no parent, so every other object built here hangs below it.
		GameObject canvas = Ui("Canvas", null);

		GameObject damage = Ui("DamageGUI", canvas, typeof(DamageGUI));
		// One label for each body part, plus a total.
		foreach (string s in new[] { "head", "body", "arm_l", "arm_r", "leg_l", "leg_r", "total" }) Label(s, damage);

		GameObject progressHolder = Ui("TotalAchievementsProgress_holder", canvas);
		Ui("TotalAchievementsProgress_pc", progressHolder);
		// Sandbox has no achievements, nor weapons to open along the health bar: those hide there.
		GameObject progress = Ui("TotalAchievementsProgress_mobile", progressHolder, typeof(HideIfInSandbox));
		Label("text", progress);
		Ui("progress", progress);
		progress.AddComponent<TotalAchievementsProgress>();

		GameObject baseHolder = Ui("BaseGUI_holder", canvas);
		// The _pc siblings here and below are left as bare objects with no children or scripts.
		Ui("BaseGUI_pc", baseHolder);
		BuildBaseGUI(Ui("BaseGUI_mobile", baseHolder));
		GameObject bg = Ui("BaseBg", canvas);
		Ui("BaseBg_pc", bg);
		Ui("BaseBg_mobile", bg);

		GameObject buildingHolder = Ui("BuildingGUI_holder", canvas);
		Ui("BuildingGUI_pc", buildingHolder);
		BuildBuildingGUI(Ui("BuildingGUI_mobile", buildingHolder));

		GameObject speedHolder = Ui("SpeedGameGUI_holder", canvas);
		Ui("SpeedGameGUI_pc", speedHolder);
		GameObject speed = Ui("SpeedGameGUI_mobile", speedHolder);
		foreach (string s in new[] { "speed_0_25", "speed_0_50", "speed_1_00", "speed_2_00" }) Ui(s, speed, typeof(Image), typeof(Button));
		speed.AddComponent<SpeedGameGUI>();

		GameObject ingameHolder = Ui("IngameGUI_holder", canvas);
		Ui("IngameGUI_pc", ingameHolder);
		GameObject ingame = Ui("IngameGUI_mobile", ingameHolder);
		Ui("b_StopGame", ingame, typeof(Image), typeof(Button), typeof(Animator));
		ingame.AddComponent<IngameGUI>();

		GameObject upgradesHolder = Ui("UpgradesGUI_holder", canvas);
		Ui("UpgradesGUI_pc", upgradesHolder);
		BuildUpgradesGUI(Ui("UpgradesGUI_mobile", upgradesHolder));

		GameObject doors = Ui("doors_holder", canvas);
		Ui("doors_pc", doors);
		Ui("doors_mobile", doors);

		GameObject healthHolder = Ui("HealthGUI_holder", canvas);
		Ui("HealthGUI_pc", healthHolder);
		BuildHealthGUI(Ui("HealthGUI_mobile", healthHolder));

		GameObject combo = Ui("combo", canvas);
		Label("text", combo);
		combo.AddComponent<Combo>();
		GameObject price = Ui("weapon_price", canvas);
		Label("Text", price);
		for (int i = 1; i <= 4; i++) Ui("grid" + i, canvas);
		Ui("sandbox_open", canvas, typeof(Animator));
		Ui("tutorial_holder", canvas);
		Ui("back", canvas);
		BuildRoomsAndShop(canvas);

		GUIManager gm = canvas.AddComponent<GUIManager>();
		// The tutorial prefab is built once and shared, so the pc field points at the same object
		// as the mobile one.
		gm.m_tutorialPrefab_mobile = Kit.Prefab("tutorial", BuildTutorial, typeof(RectTransform));
		gm.m_tutorialPrefab_pc = gm.m_tutorialPrefab_mobile;
	}

	static void BuildBaseGUI(GameObject g)
	{
		for (int i = 1; i <= 3; i++)
		{
			GameObject a = Ui("achievement_" + i, g, typeof(Animator), typeof(HideIfInSandbox));
			foreach (string s in new[] { "ach_num", "caption", "description", "reward" }) Label(s, a);
			Ui("ach_progress", a);
			Ui("description2_bg", a);
			a.AddComponent<GUIAchievement>().m_id = i;
		}
		Ui("money", g, typeof(Text), typeof(Animator));
		Ui("upgrades", g, typeof(Image), typeof(Button), typeof(Animator));
		foreach (string s in new[] { "all_screen_black", "all_screen_hit_1", "all_screen_hit_2", "sandbox" }) Ui(s, g);
		g.AddComponent<BaseGUI>();
	}

	static void BuildBuildingGUI(GameObject g)
	{
		Ui("b_StartGame", g, typeof(Image), typeof(Button));
		// Each tab object is named after its Palette entry, and each button inside it is named
		// after its weapon id.
		foreach ((string tab, int[] ids) in Palette)
		{
			GameObject t = Ui(tab, g);
			for (int i = 0; i < ids.Length; i++)
			{
				GameObject b = Ui("weapon_" + ids[i], t, typeof(Image), typeof(Button));
				// Buttons sit 100 apart starting at x = -400, so a tab's tenth button (i = 9, as
				// in fireguns) lands at 500.
				b.transform.localPosition = new Vector3(-400f + 100f * i, -450f, 0f);
				Ui("avaible", b, typeof(Animator));
				b.AddComponent<WeaponButton>().m_weaponId = ids[i];
			}
		}
		g.AddComponent<BuildingGUI>();
	}

	static void BuildUpgradesGUI(GameObject g)
	{
		GameObject description = Ui("description", g);
		Label("text", description);
		Label("caption", description);
		Ui("button", description, typeof(Image), typeof(Button));
		GameObject reset = Ui("confirm_reset", g);
		Label("Text", reset);
		Label("Text", Ui("yes", reset, typeof(Button)));
		Label("Text", Ui("no", reset, typeof(Button)));
		GameObject caption = Ui("caption", g, typeof(Animator));
		Label("text", caption);
		Label("crystals_left_text", caption);
		GameObject categories = Ui("categories", g);
		foreach (string b in new[] { "b_explosives", "b_fireguns", "b_melee", "b_other" })
		{
			GameObject c = Ui(b, categories, typeof(Button));
			Label("text", c);
			// Each category button gets its own progressor, like the cells below.
			Progressor(Ui("progresor", c));
		}
		foreach ((string category, (string cell, int id)[] cells) in UpgradeCells)
		{
			GameObject cat = Ui(category, g);
			foreach ((string cell, int id) in cells)
			{
				GameObject c = Ui(cell, cat);
				Ui("button", c, typeof(Image), typeof(Button));
				Progressor(Ui("progresor", c));
				Ui("selection", c);
				c.AddComponent<WeaponInfoForUpgrade>().m_weaponId = id;
			}
		}
		g.AddComponent<UpgradesGUI>();
	}

	static void Progressor(GameObject g)
	{
		// Each call builds a new dot prefab, so no two progressors share a template.
		g.AddComponent<UpgradesProgressor>().m_dotPrefab = Kit.Prefab("dot", d => Ui("quad", d, typeof(Image)), typeof(RectTransform));
	}

	static void BuildHealthGUI(GameObject g)
	{
		Label("health_val", g);
		Ui("health_bar", g).GetComponent<RectTransform>().sizeDelta = new Vector2(HealthBarWidth, 20f);
		Ui("health_gradient", g, typeof(Image), typeof(DamageGradient));
		Ui("damage_record", g);
		Ui("record_bar", g);
		GameObject weapons = Ui("weapons_1", g, typeof(HideIfInSandbox));
		// count covers every Palette id (30), but id 0 is skipped below. That leaves 29 icons, and
		// the last one stops short of the bar's end.
		int n = 0, count = 0;
		foreach ((string tab, int[] ids) in Palette) count += ids.Length;
		foreach ((string tab, int[] ids) in Palette)
			foreach (int id in ids)
			{
				if (id == 0) continue;
				GameObject icon = Ui("weapon_" + id, weapons, typeof(Image));
				// ++n runs before the product, so the first icon sits at 1000 × 1 / 30 ≈ 33.3 and
				// the 29th at ≈ 966.7. The float width keeps the division from truncating.
				icon.transform.localPosition = new Vector3(HealthBarWidth * ++n / count, 0f, 0f);
				icon.AddComponent<WeaponUnlockIcon>().m_weaponId = id;
			}
		GameObject newWeapons = Ui("new_weapons", g);
		Ui("icon", newWeapons, typeof(Image));
		Label("name", newWeapons);
		newWeapons.AddComponent<NewWeapons>();
		GameObject record = Ui("record", g);
		Label("money", record);
		record.AddComponent<DamageRecord>();
		g.AddComponent<HealthGUI>();
	}

	/// <summary>The tutorial's steps "1" … "7", each a message, and the selection of step 2.</summary>
	static void BuildTutorial(GameObject t)
	{
		// texts[i - 1] pairs step i with its message script, so step 1 gets TutorialMsg1Text. The
		// array must keep seven entries in this order.
		System.Type[] texts = { typeof(TutorialMsg1Text), typeof(TutorialMsg2Text), typeof(TutorialMsg3Text), typeof(TutorialMsg4Text), typeof(TutorialMsg5Text), typeof(TutorialMsg6Text), typeof(TutorialMsg7Text) };
		for (int i = 1; i <= 7; i++)
		{
			GameObject step = Ui(i.ToString(), t);
			Ui("text", step, typeof(Text), texts[i - 1]);
		}
		// Find only succeeds because the loop above has already made steps 1 and 2. Run before the
		// loop, it would return null and the .gameObject access would throw.
		Ui("selection", t.transform.Find("2").gameObject);
		Ui("place_mine", t.transform.Find("1").gameObject, typeof(Button), typeof(PlaceMineTutorialButton));
	}
}
