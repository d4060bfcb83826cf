/*
 * These tests walk the building and play screens through their states: the weapon palette and its
 * unlocks, the tutorial pages, the speed buttons, the combo and damage panels, the damage record
 * and sandbox mode. Each test calls the Game and guiManager methods the buttons would call and
 * advances frames with Host. It then checks which objects under the canvas paths in the constants
 * are active. Hit deals damage as a weapon does, EndRound waits for the build state to return, and
 * Kill ends a round in a fatality. Several checks are repeated after Restart to show what the save
 * keeps.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The screens of the building and play states, through the start.</summary>
public class ScreenTests : HostTest
{
	const string BaseGUI = "Canvas/BaseGUI_holder/BaseGUI_mobile";
	const string Building = "Canvas/BuildingGUI_holder/BuildingGUI_mobile";
	const string Health = "Canvas/HealthGUI_holder/HealthGUI_mobile";
	const string Speed = "Canvas/SpeedGameGUI_holder/SpeedGameGUI_mobile";
	const string Tutorial = "Canvas/tutorial_holder/tutorial(Clone)";

	/// <summary>
	/// activeInHierarchy counts an object as hidden when any of its parents is inactive.
	/// </summary>
	static bool Active(string path) { return Program.Obj(path).activeInHierarchy; }

	/// <summary>
	/// The tutorial tests use the start button's visibility to tell whether the player may start a
	/// round.
	/// </summary>
	static bool StartShown() { return Active(Building + "/b_StartGame"); }

	/// <summary>The tutorial page shown ("1" … "7"), "" for none.</summary>
	static string Page()
	{
		// Every active page number is appended, so two active pages would give e.g. "34" and fail
		// a check against a single page.
		string shown = "";
		for (int i = 1; i <= 7; i++)
			if (Active(Tutorial + "/" + i)) shown += i;
		return shown;
	}

	/// <summary>A hit as a weapon deals it, then a frame.</summary>
	static void Hit(Game game, int part, float damage)
	{
		game.GetRagdoll().DealDamage(part, damage, (int)WEAPON.WALL, Vector2.zero);
		Host.Step();
	}

	/// <summary>The ragdoll lies still until the round ends and a new one hangs.</summary>
	static void EndRound()
	{
		// Three seconds of frames; the state check fails the test if the round is still running.
		Host.Run(3f);
		Assert.Equal("build", Game.state);
	}

	/// <summary>The debug kill leaves three parts; the next hit on the main body starts the scene.</summary>
	static void Kill(Game game)
	{
		// AttackRagdoll runs first, then a full-health hit on T_BODY_0, then two frames, after
		// which the state must be fatality.
		game.fatalityManager.AttackRagdoll();
		RagdollPart body = game.GetRagdoll().GetPartByType(RagdollPart.T_BODY_0);
		body.TakeDamage(body.GetMaxHealth(), 0);
		Host.Step();
		Host.Step();
		Assert.Equal("fatality", Game.state);
	}

	static void PlaceMine(int x)
	{
		PlacementGrid grid = Game.instance.placementGrid;
		Assert.True(grid.SelectWeapon(0));
		Host.Step();
		Assert.True(grid.Place(x, 0, GridElement.FLOOR));
	}

	[Fact]
	public void PaletteShowsOpenWeaponsAndDamagePastAnIconOpensItsWeapon()
	{
		Game game = StartGame();
		Button mine = Program.Obj(Building + "/explosives/weapon_0").GetComponent<Button>();
		Button rocket = Program.Obj(Building + "/explosives/weapon_15").GetComponent<Button>();
		Assert.True(mine.interactable);
		Assert.False(rocket.interactable);

		// The rocket's icon is the first along the 16100-health bar, at 1/29 of it (555 damage).
		game.StartRound();
		// 500 stays below the 555 needed; the next 100 brings the total to 600, past it.
		Hit(game, RagdollPart.T_HEAD, 500f);
		Assert.False(rocket.interactable);
		Hit(game, RagdollPart.T_HEAD, 100f);
		Assert.True(rocket.interactable);
		Assert.True(Program.Obj(Building + "/explosives/weapon_15/avaible").GetComponent<Animator>().GetBool("new"));
		Assert.Equal(game.guiManager.GetBuildingGUI().GetWeaponNameById(15), Text(Health + "/new_weapons/name"));
		// weapon_30 lies further along the bar, so 600 damage leaves it closed.
		Assert.False(Program.Obj(Building + "/explosives/weapon_30").GetComponent<Button>().interactable);
		EndRound();

		Restart();
		Assert.True(Program.Obj(Building + "/explosives/weapon_15").GetComponent<Button>().interactable);
		Assert.False(Program.Obj(Building + "/explosives/weapon_30").GetComponent<Button>().interactable);
		// After Restart the rocket stays open in the palette, but its new-weapon icon on the
		// health bar is not shown.
		Assert.False(Active(Health + "/weapons_1/weapon_15"));
	}

	[Fact]
	public void TutorialFollowsThePlayerThroughTheFirstRoundAndDamagePanel()
	{
		Game game = StartGame();
		Assert.Equal("1", Page());
		Assert.False(StartShown());

		Program.Obj(Tutorial + "/1/place_mine").GetComponent<PlaceMineTutorialButton>().ClickF();
		Assert.Equal("2", Page());
		// A mine at cell 3 leaves page 2 up; only the one at the centre cell, WIDTH / 2, moves on
		// to page 3 and shows the start button.
		PlaceMine(3);
		Assert.Equal("2", Page());
		Assert.False(StartShown());
		PlaceMine(PlacementGrid.WIDTH / 2);
		Assert.Equal("3", Page());
		Assert.True(StartShown());

		game.StartRound();
		Assert.Equal("4", Page());
		// 30 damage is dealt so the round has a hit before it ends and page 5 comes up.
		Hit(game, RagdollPart.T_HEAD, 30f);
		EndRound();
		Assert.Equal("5", Page());
		Assert.False(StartShown());

		// The damage panel hides every page while it is shown; closing it brings page 6.
		game.guiManager.ShowDamageGUI();
		Assert.Equal("", Page());
		game.guiManager.HideDamageGUI();
		Assert.Equal("6", Page());
		Assert.False(StartShown());

		// Page 6 asks for another weapon before the next start.
		PlaceMine(2);
		Assert.Equal(GameSave.STEP_8, GameSave.GetTutorialProgress());
		Assert.Equal("", Page());
		Assert.True(StartShown());
	}

	[Fact]
	public void TutorialAsksForUpgradesAfterTheFirstCrystalAndSurvivesRestarts()
	{
		// The progress and one euro are saved before StartGame, so the game loads past the first
		// tutorial part with one euro in hand.
		GameSave.SetTutorialProgress2(GameSave.STEP_8);
		PlayerMoney.IncEuros(1);
		PlayerPrefs.Save();
		Game game = StartGame();
		Assert.Equal("", Page());
		Assert.True(StartShown());

		game.StartRound();
		Hit(game, RagdollPart.T_HEAD, 30f);
		EndRound();
		Assert.Equal("7", Page());
		Assert.False(StartShown());

		game = Restart();
		Assert.Equal("7", Page());
		// Opening the upgrades screen records STEP_10 and shows the start button again.
		game.guiManager.ShowUpgradesGUI();
		Assert.Equal(GameSave.STEP_10, GameSave.GetTutorialProgress());
		Assert.True(StartShown());

		// A first drop broken off by quitting asks for the start again.
		GameSave.SetTutorialProgress2(GameSave.STEP_3);
		game = Restart();
		game.StartRound();
		Assert.Equal("4", Page());
		// The restart comes while the round is still running, and it brings back page 3 with its
		// start button.
		game = Restart();
		Assert.Equal("3", Page());
		Assert.True(StartShown());
	}

	[Fact]
	public void SpeedButtonsSetTheTimeScaleAndAFatalityResetsIt()
	{
		Game game = StartGame();
		game.StartRound();
		SpeedGameGUI speed = Program.Obj(Speed).GetComponent<SpeedGameGUI>();
		Assert.True(Active(Speed));

		// Each speed button sets Time.timeScale and disables only itself, leaving the others
		// usable.
		speed.SetSpeed_0_25();
		Host.Step();
		Assert.Equal(0.25f, Time.timeScale);
		Assert.False(Program.Obj(Speed + "/speed_0_25").GetComponent<Button>().interactable);
		Assert.True(Program.Obj(Speed + "/speed_1_00").GetComponent<Button>().interactable);
		speed.SetSpeed_2_00();
		Host.Step();
		Assert.Equal(2f, Time.timeScale);

		Kill(game);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Active(Speed));
	}

	[Fact]
	public void AfterARoundTheComboShowsTheStreakAndTheDamagePanelTheDamagePerPart()
	{
		Game game = StartGame();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		Text combo = Program.Obj("Canvas/combo/text").GetComponent<Text>();
		// Damage is applied to parts directly, and the combo adds the hits of one streak: 30 + 20
		// shows "50".
		ragdoll.GetPartByType(RagdollPart.T_HEAD).TakeDamage(30f, (int)WEAPON.WALL);
		ragdoll.GetPartByType(RagdollPart.T_LEG_L_1).TakeDamage(20f, (int)WEAPON.WALL);
		Host.Step();
		Assert.True(combo.enabled);
		Assert.Equal("50", combo.text);
		// After 1.2 s without a hit the combo text is disabled, so the next 5-damage hit starts a
		// new streak at "5".
		Host.Run(1.2f);
		Assert.False(combo.enabled);
		ragdoll.GetPartByType(RagdollPart.T_ARM_R_1).TakeDamage(5f, (int)WEAPON.WALL);
		Host.Step();
		Assert.Equal("5", combo.text);

		EndRound();
		// The panel holds the whole round per part, 30 + 20 + 5 = 55 in total, and not just the
		// last streak; T_LEG_L_1 counts under leg_l.
		Assert.Equal("30", Text("Canvas/DamageGUI/head"));
		Assert.Equal("20", Text("Canvas/DamageGUI/leg_l"));
		Assert.Equal("5", Text("Canvas/DamageGUI/arm_r"));
		Assert.Equal("0", Text("Canvas/DamageGUI/body"));
		Assert.Equal("55", Text("Canvas/DamageGUI/total"));
		game.guiManager.ShowDamageGUI();
		Assert.True(Active("Canvas/DamageGUI"));
		game.guiManager.HideDamageGUI();
		game.StartRound();
		// Starting a new round zeroes the panel's totals.
		Assert.Equal("0", Text("Canvas/DamageGUI/total"));
	}

	[Fact]
	public void ANewRecordPaysMoneyAndMovesTheMarker()
	{
		Game game = StartGame();
		int dollars = PlayerMoney.GetDollars();
		game.StartRound();
		// 5% of the health: 5% of the 5000 a whole bar pays, 5% along the 1000-wide bar.
		Hit(game, RagdollPart.T_HEAD, 805f);
		EndRound();
		Assert.Equal(dollars + 250, PlayerMoney.GetDollars());
		Assert.Equal("+$250", Text(Health + "/record/money"));
		Assert.Equal(50f, Program.Obj(Health + "/damage_record").transform.localPosition.x, 3);
		Assert.Equal(50f, Program.Obj(Health + "/record").transform.localPosition.x, 3);

		game.StartRound();
		// A weaker round of 100 pays nothing and leaves the marker and the saved record at 805.
		Hit(game, RagdollPart.T_HEAD, 100f);
		EndRound();
		Assert.Equal(dollars + 250, PlayerMoney.GetDollars());
		Assert.Equal(50f, Program.Obj(Health + "/damage_record").transform.localPosition.x, 3);
		Assert.Equal(805, GameMode.GetDamageRecord());
	}

	[Fact]
	public void TheFirstFatalityOpensSandboxWhichHidesItsObjectsAndTheTutorialFromTheNextStart()
	{
		GameSave.SetTutorialProgress2(GameSave.STEP_3);
		PlayerPrefs.Save();
		Game game = StartGame();
		Assert.False(Active(BaseGUI + "/sandbox"));
		// Sandbox is chosen while still closed; the fatality in this round opens it and plays the
		// sandbox_open animation.
		game.ChooseSandbox(true);
		game.StartRound();
		Kill(game);
		Host.Run(5f);
		Assert.Equal("build", Game.state);
		Assert.True(GameSave.IsSandboxOpened());
		Assert.True(Program.Obj("Canvas/sandbox_open").GetComponent<Animator>().GetTrigger("show"));

		// Chosen before sandbox was open: refused.
		game = Restart();
		Assert.False(GameMode.GetInSandbox());
		Assert.Equal(GameSave.STEP_5, GameSave.GetTutorialProgress());
		// Chosen now that it is open, sandbox takes effect at the next Restart.
		game.ChooseSandbox(true);
		game = Restart();
		Assert.True(GameMode.GetInSandbox());
		Assert.True(Active(BaseGUI + "/sandbox"));
		Assert.False(Active(BaseGUI + "/achievement_1"));
		Assert.False(Active(Health + "/weapons_1"));
		Assert.False(Active("Canvas/TotalAchievementsProgress_holder/TotalAchievementsProgress_mobile"));
		// In sandbox no tutorial object is created, the start button is shown, and the damage
		// panel leaves the progress at STEP_5.
		Assert.Equal(0, Program.Obj("Canvas/tutorial_holder").transform.childCount);
		Assert.True(StartShown());
		game.guiManager.ShowDamageGUI();
		game.guiManager.HideDamageGUI();
		Assert.Equal(GameSave.STEP_5, GameSave.GetTutorialProgress());

		// Choosing it off takes effect at the next start and brings back the achievement object.
		game.ChooseSandbox(false);
		Restart();
		Assert.False(GameMode.GetInSandbox());
		Assert.False(Active(BaseGUI + "/sandbox"));
		Assert.True(Active(BaseGUI + "/achievement_1"));
	}
}
