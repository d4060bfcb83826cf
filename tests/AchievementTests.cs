using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The achievement slots of the base screen: what is handed out, how the hooks move it, what it
/// pays. A slot shows its achievement's position in the order, plus one, in "ach_num".
/// </summary>
public class AchievementTests : HostTest
{
	const string Slot = "Canvas/BaseGUI_holder/BaseGUI_mobile/achievement_";

	static string Number(int slot) { return Text(Slot + slot + "/ach_num"); }
	static float Progress(int slot) { return Program.Obj(Slot + slot + "/ach_progress").transform.localScale.x; }
	static bool Completed(int slot) { return Program.Obj(Slot + slot).GetComponent<Animator>().GetTrigger("completed"); }

	/// <summary>A save in which every position before the given one is done, but those left open.</summary>
	static void DoneBefore(int position, params int[] open)
	{
		for (int i = 0; i < position; i++)
			if (System.Array.IndexOf(open, i) < 0) GameSave.CompleteAchievement(i);
		PlayerPrefs.Save();
	}

	/// <summary>A mine bought from the palette and put on the floor of column x.</summary>
	static Mine PlaceMine(int x)
	{
		PlacementGrid grid = Game.instance.placementGrid;
		Assert.True(grid.SelectWeapon(0));
		Host.Step();
		Assert.True(grid.Place(x, 0, GridElement.FLOOR));
		return Host.Objects.Select(g => g.GetComponent<Mine>()).First(m => m != null && m.transform.position.x == x - PlacementGrid.WIDTH / 2);
	}

	/// <summary>The ragdoll's lowest body part lands on the mine.</summary>
	static void Explode(Game game, Mine mine)
	{
		RagdollPart part = game.GetRagdoll().GetPartByType(RagdollPart.T_BODY_2);
		part.transform.position = mine.transform.position;
		Host.Trigger(mine.gameObject, part.gameObject);
		Host.Step();
	}

	/// <summary>A hit as a weapon deals it, then a frame.</summary>
	static void Hit(Game game, float damage, WEAPON weapon = WEAPON.WALL)
	{
		game.GetRagdoll().DealDamage(RagdollPart.T_HEAD, damage, (int)weapon, Vector2.zero);
		Host.Step();
	}

	/// <summary>The round goes on for the given seconds, with a light hit every second keeping it alive.</summary>
	static void Play(Game game, float seconds)
	{
		for (; seconds >= 1f; seconds -= 1f) { Hit(game, 1f); Host.Run(1f); }
		Host.Run(seconds);
		Assert.Equal("play", Game.state);
	}

	[Fact]
	public void SlotsHandOutOpenAchievementsPayInTheirCurrencyAndMoveOnForGood()
	{
		// Open: position 0 (achievement 1, a mine placed, $170) and 18 on (13: 500 shocker damage, €1).
		DoneBefore(18, 0);
		Game game = StartGame();
		Assert.Equal(new[] { "1", "19", "20" }, new[] { Number(1), Number(2), Number(3) });
		Assert.Equal("$170", Text(Slot + "1/reward"));
		Assert.Equal("€1", Text(Slot + "2/reward"));
		int dollars = PlayerMoney.GetDollars(), euros = PlayerMoney.GetEuros();

		PlaceMine(7);
		dollars -= Game.instance.placementGrid.GetCost(0);
		Host.Step();
		Assert.True(Completed(1));
		Assert.Equal(1f, Progress(1));
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());
		Host.Step();
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());

		game.StartRound();
		Hit(game, 300f, WEAPON.SHOCKER);
		Assert.Equal(0.6f, Progress(2), 3);
		Hit(game, 200f, WEAPON.SHOCKER);
		Assert.True(Completed(2));
		Assert.Equal(euros + 1, PlayerMoney.GetEuros());
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());

		// The "completed" clip's events: the slot takes the next open position.
		Host.Send(Program.Obj(Slot + "1").GetComponent<GUIAchievement>(), "NextAchievement");
		Assert.Equal("21", Number(1));
		Host.Step();
		Assert.Equal(0f, Progress(1));
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());

		Restart();
		Assert.Equal(new[] { "20", "21", "22" }, new[] { Number(1), Number(2), Number(3) });
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());
		Assert.Equal(euros + 1, PlayerMoney.GetEuros());
	}

	[Fact]
	public void CounterAddsEachMineBlownUpAndStartsOverWithEachRoundInTheLaterSlots()
	{
		// Position 2, the third slot at the first start: achievement 2, two mines blown up.
		Game game = StartGame();
		Assert.Equal("3", Number(3));
		Mine left = PlaceMine(4), right = PlaceMine(10);

		game.StartRound();
		Explode(game, left);
		Assert.Equal(0.5f, Progress(3));
		Host.Run(3f);
		Assert.Equal("build", Game.state);
		int dollars = PlayerMoney.GetDollars();

		game.StartRound();
		Host.Step();
		Assert.Equal(0f, Progress(3));
		Explode(game, left);
		Assert.False(Completed(3));
		Explode(game, right);
		Assert.True(Completed(3));
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());
	}

	[Fact]
	public void TimeWindowCountsOnlyTheLastThreeSeconds()
	{
		// Position 85: achievement 99, five spike activations within 3 s (Spikes passes Time.time).
		DoneBefore(85);
		Game game = StartGame();
		Assert.Equal("86", Number(1));
		game.StartRound();

		for (int i = 0; i < 5; i++)
		{
			Achievement99.AddActivation(Time.time);
			Play(game, 1f);
		}
		Assert.False(Completed(1));
		Assert.Equal(2f / 5f, Progress(1), 3);
		Play(game, 2.5f);
		Assert.Equal(0f, Progress(1));

		for (int i = 0; i < 5; i++)
		{
			Achievement99.AddActivation(Time.time);
			Host.Run(0.5f);
		}
		Assert.True(Completed(1));
	}

	[Fact]
	public void FireWindowHoldsTwoClosedSecondsAndTheOpenOneAfterEveryRoundStart()
	{
		// Position 78 in the second slot: achievement 38, 2000 fire damage in the last two closed
		// seconds and the open one; each round start calls its Init again.
		DoneBefore(77);
		Game game = StartGame();
		Assert.Equal("79", Number(2));
		game.StartRound();
		game.RoundEnd();
		Host.Run(0.5f);
		game.StartRound();

		for (int i = 0; i < 5; i++)
		{
			Achievement38.Progress(500f);
			Play(game, 1f);
		}
		Assert.False(Completed(2));
		for (int i = 0; i < 3; i++)
		{
			Achievement38.Progress(700f);
			Play(game, 1f);
		}
		Assert.True(Completed(2));
	}

	[Fact]
	public void MountedStrikeIsHandedOutAfterTheRestAndASawOnTheBlockCompletesIt()
	{
		// Position 109: achievement 36, a hit from a weapon mounted on the block (16 is at 91).
		DoneBefore(109);
		Game game = StartGame();
		Assert.Equal("110", Number(1));
		Assert.Equal("Mounted Strike", Text(Slot + "1/caption"));
		game.guiManager.GetBuildingGUI().OpenWeapon(11, false);
		game.guiManager.GetBuildingGUI().OpenWeapon(10, false);
		PlayerMoney.IncDollars(500);                                  // earned in the rounds before
		Put(11, 7, 2, GridElement.CENTER);
		Saw saw = Put(10, 7, 3, GridElement.FLOOR).GetComponent<Saw>();
		game.StartRound();
		Part(game, RagdollPart.T_LEG_L_1).transform.position = saw.transform.position + new Vector3(0f, 0.7f, 0f);
		RunUntil(() => Completed(1), saw.m_attackDelay + 0.2f);
	}

	[Fact]
	public void StreakRunsFromStartToStopAndMustLastInOneGo()
	{
		// Position 43: achievement 112, more than 5 s in zero gravity (Ragdoll.ZeroG starts it,
		// ReduceZeroG stops it once no zero gravity is left).
		DoneBefore(43);
		Game game = StartGame();
		Assert.Equal("44", Number(1));
		game.StartRound();

		game.ZeroG();
		Play(game, 3f);
		Assert.Equal(0.6f, Progress(1), 1);
		game.ReduceZeroG();
		Host.Step();
		Assert.Equal(0f, Progress(1));

		// A second zero gravity overlapping the first keeps the streak going when the first ends.
		game.ZeroG();
		game.ZeroG();
		Play(game, 3f);
		game.ReduceZeroG();
		Play(game, 2.5f);
		Assert.True(Completed(1));
	}

	[Fact]
	public void ZeroGravityWearingOffCountsAndAKillWithoutItDoesNot()
	{
		// Position 45, the third slot: achievement 111, zero gravity worn off 3 times (every kill
		// calls ReduceZeroG too).
		DoneBefore(43);
		Game game = StartGame();
		Assert.Equal("46", Number(3));
		game.StartRound();

		game.ZeroG();
		game.ReduceZeroG();
		Host.Step();
		Assert.Equal(1f / 3f, Progress(3), 3);
		Kill(0);
		Assert.Equal("fatality", Game.state);
		Assert.Equal(1f / 3f, Progress(3), 3);
	}

	[Fact]
	public void FlamethrowerEmptiedOnTheBlockCountsForTheFourGuns()
	{
		// Position 77: achievement 34, a minigun, flamethrower, cannon and laser each emptied on the block.
		DoneBefore(77);
		Game game = StartWithFullVersion(11, 14);
		Assert.Equal("78", Number(1));
		PlayerMoney.IncDollars(600);                                  // earned in the rounds before
		Put(11, 7, 2, GridElement.CENTER);
		Firegun gun = Put(14, 8, 2, GridElement.LEFT).GetComponent<Firegun>();
		game.StartRound();
		Part(game, RagdollPart.T_BODY_1).transform.position = gun.transform.position + new Vector3(1.5f, 0f, 0f);
		RunUntil(() => Get<int>(gun, "m_ammo") == 0, 31 * gun.m_attackDelay);
		Host.Step();
		Assert.Equal(1f / 4f, Progress(1));
	}

	[Fact]
	public void NewPlayersSecondSlotCountsTheWeaponsInTheRoomAndTheNextTakesTheBestRound()
	{
		// Position 1: achievement 128, three weapons in the room at once; position 4: achievement
		// 131, 1000 damage in one round, counted when the round ends.
		Game game = StartGame();
		Assert.Equal("2", Number(2));
		Mine left = PlaceMine(4);
		Host.Step();
		Assert.Equal(1f / 3f, Progress(2), 3);
		Mine right = PlaceMine(10);
		Host.Step();
		Assert.False(Completed(2));
		int dollars = PlayerMoney.GetDollars();
		PlaceMine(7);
		dollars -= game.placementGrid.GetCost(0);
		Host.Step();
		Assert.True(Completed(2));
		Assert.Equal(dollars + 170, PlayerMoney.GetDollars());

		Host.Send(Program.Obj(Slot + "2").GetComponent<GUIAchievement>(), "NextAchievement");
		Host.Send(Program.Obj(Slot + "1").GetComponent<GUIAchievement>(), "NextAchievement");
		Assert.Equal("5", Number(1));
		Host.Step();
		Assert.Equal(0f, Progress(1));

		game.StartRound();
		Explode(game, left);
		Explode(game, right);
		float damage = game.GetRagdoll().GetTotalDamage();
		Assert.Equal(0f, Progress(1));                                // nothing until the round ends
		RunUntil(() => Game.state == "build", 5f);
		Host.Step();
		Assert.True(damage >= 1000f);                                 // two mines' hits and blasts
		Assert.Equal(1f, Progress(1));
		Assert.True(Completed(1));
	}

	[Fact]
	public void WithTheFirstTenDoneTheCrossbowsSlotsCountItsBoltsAndABoltThroughATeleportPays()
	{
		// Positions 10-12: achievements 9 (5 bolts stuck), 122 (2000 damage) and 10 (a bolt that went
		// through a teleport, €1).
		DoneBefore(10);
		Game game = StartGame();
		Assert.Equal(new[] { "11", "12", "13" }, new[] { Number(1), Number(2), Number(3) });
		game.guiManager.GetBuildingGUI().OpenWeapon(4, false);
		game.guiManager.GetBuildingGUI().OpenWeapon(8, false);
		PlayerMoney.IncDollars(500);                                  // earned in the rounds before
		Crossbow crossbow = Put(4, 0, 4, GridElement.LEFT).GetComponent<Crossbow>();
		Teleport portal = Put(8, 3, 0, GridElement.FLOOR).GetComponent<Teleport>();
		Host.Step();
		Assert.True(Grid().Place(11, 0, GridElement.FLOOR));
		int euros = PlayerMoney.GetEuros();

		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-4f, 0f, 0f);
		RunUntil(() => Bolt() != null, crossbow.m_attackDelay + 0.2f);
		Host.Collide(Bolt(), head.gameObject);
		Host.Step();
		Assert.Equal(1f / 5f, Progress(1), 3);
		Assert.Equal(game.GetRagdoll().GetTotalDamage() / 2000f, Progress(2), 3);
		Assert.False(Completed(3));                                   // straight from the crossbow

		RunUntil(() => Bolt() != null, crossbow.m_attackDelay + 0.2f);
		GameObject bolt = Bolt();
		Host.Trigger(portal.transform.Find("teleportWalls/bulletSensor").gameObject, bolt);
		Host.Collide(bolt, head.gameObject);
		Host.Step();
		Assert.Equal(2f / 5f, Progress(1), 3);
		Assert.True(Completed(3));
		Assert.Equal(euros + 1, PlayerMoney.GetEuros());
	}

	[Fact]
	public void DeathRayHoldMustLastPastFiveSecondsInOneGo()
	{
		// Position 66: achievement 86; the death ray needs the full version.
		DoneBefore(66);
		Game game = StartWithFullVersion(25);
		Assert.Equal("67", Number(1));
		DeathRay ray = Put(25, 0, 4, GridElement.LEFT).GetComponent<DeathRay>();
		game.StartRound();
		Part(game, RagdollPart.T_HEAD).transform.position = new Vector3(-4f, 0f, 0f);
		RunUntil(() => game.GetRagdoll().isInDeathRay, 1f);
		Host.Run(3f);
		Assert.Equal(0.6f, Progress(1), 1);
		Assert.False(Completed(1));
		RunUntil(() => Completed(1), 3f);
		Assert.True(game.GetRagdoll().isInDeathRay);
	}

	[Fact]
	public void MonsterBitesEveryJumpAndItsJumpThroughATeleportCompletes()
	{
		// Positions 27 and 28: achievements 107 (the monster through a teleport) and 106 (5 bites).
		DoneBefore(27);
		Game game = StartGame();
		Assert.Equal(new[] { "28", "29" }, new[] { Number(1), Number(2) });
		game.guiManager.GetBuildingGUI().OpenWeapon(32, false);
		game.guiManager.GetBuildingGUI().OpenWeapon(8, false);
		PlayerMoney.IncDollars(600);                                  // earned in the rounds before
		Monstro monster = Put(32, 7, 0, GridElement.FLOOR).GetComponent<Monstro>();
		Teleport portal = Put(8, 3, 0, GridElement.FLOOR).GetComponent<Teleport>();
		Host.Step();
		Assert.True(Grid().Place(11, 0, GridElement.FLOOR));
		GameObject bugs = monster.transform.Find("Bugs").gameObject;

		game.StartRound();
		for (int bite = 1; bite <= 2; bite++)
		{
			Host.Run(monster.m_attackDelay + 0.1f);                   // the next jump arms the bite
			Host.Collide(bugs, Part(game, RagdollPart.T_HEAD).gameObject);
			Host.Step();
			Host.Step();
			Assert.Equal(bite / 5f, Progress(2), 3);
		}
		Assert.False(Completed(1));
		Host.Trigger(portal.transform.Find("teleportWalls/bulletSensor").gameObject, bugs);
		Host.Step();
		Assert.True(Completed(1));
	}

	[Fact]
	public void AxeChopsCountTheirHitsAndTheDamageTheyDealt()
	{
		// Positions 24 and 26: achievements 21 (10 axe hits) and 23 (1000 axe damage).
		DoneBefore(24);
		Game game = StartGame();
		Assert.Equal(new[] { "25", "27" }, new[] { Number(1), Number(3) });
		game.guiManager.GetBuildingGUI().OpenWeapon(9, false);
		Axe axe = Put(9, 3, 8, GridElement.CEILING).GetComponent<Axe>();
		game.StartRound();
		Part(game, RagdollPart.T_HEAD).transform.position = new Vector3(-4.3f, 3f, 0f);
		RunUntil(() => game.GetRagdoll().GetTotalDamage() > 0f, axe.m_attackDelay + 0.1f);
		Host.Step();
		Assert.Equal(1f / 10f, Progress(1), 3);
		Assert.Equal(game.GetRagdoll().GetTotalDamage() / 1000f, Progress(3), 3);
	}

	[Fact]
	public void BlockCrashAllThePiranhasAndFireAndIceInTwoPoolsMoveTheSlotsOn()
	{
		// Positions 20, 50 and 51: achievements 33 (the ragdoll crashes into the block), 69 (all the
		// fish of a pool on the ragdoll) and 70 (burning in one water, frozen in another).
		DoneBefore(52, 20, 50, 51);
		Game game = StartWithFullVersion(11, 21, 33);
		Assert.Equal(new[] { "21", "51", "52" }, new[] { Number(1), Number(2), Number(3) });
		PlayerMoney.IncDollars(500);                                  // earned in the rounds before
		GameObject block = Put(11, 7, 4, GridElement.CENTER).gameObject;
		WaterPool fire = Put(21, 3, 0, GridElement.FLOOR).GetComponent<WaterPool>();
		WaterPool ice = Put(21, 11, 0, GridElement.FLOOR).GetComponent<WaterPool>();
		GameObject gun = Put(33, 0, 4, GridElement.LEFT).gameObject;
		Host.Step();
		game.StartRound();

		Host.Collide(Part(game, RagdollPart.T_HEAD).gameObject, block);
		Host.Step();
		Assert.True(Completed(1));

		// The legs hang in the first pool and its three fish take hold, one by one.
		int[] legs = { RagdollPart.T_LEG_L_1, RagdollPart.T_LEG_R_1, RagdollPart.T_LEG_L_0 };
		for (int i = 0; i < 3; i++)
		{
			RagdollPart leg = Part(game, legs[i]);
			leg.transform.position = new Vector3(-3.5f, -3.8f, 0f);
			Host.Trigger(fire.gameObject, leg.gameObject);
			Host.Trigger(fire.transform.Find("fish_" + i).gameObject, leg.gameObject);
			Host.Run(fire.fishAttackDelay + 0.1f);
			Assert.Equal(i == 2, Completed(2));
			if (i == 1) Assert.Equal(2f / 3f, Progress(2), 3);
		}

		// Fire in the first water; the frost that freezes the legs there too does not count there.
		game.GetRagdoll().DealDamage(RagdollPart.T_LEG_L_1, 1f, (int)WEAPON.GASSING, Vector2.zero);
		Host.Step();
		game.GetRagdoll().DealDamage(RagdollPart.T_HEAD, 1f, (int)WEAPON.ICEGUN, Vector2.zero, false, gun);
		Host.Step();
		Assert.Equal(0.5f, Progress(3));
		RagdollPart arm = Part(game, RagdollPart.T_ARM_L_1);
		arm.transform.position = new Vector3(4.5f, -3.8f, 0f);
		Host.Trigger(ice.gameObject, arm.gameObject);
		Host.Step();
		Assert.True(arm.IsFrozen());
		Host.Step();
		Assert.True(Completed(3));
	}

	[Fact]
	public void DiscoMustKeepGoingForThirtySecondsInOneGo()
	{
		// Position 59: achievement 77; the disco needs the full version.
		DoneBefore(59);
		Game game = StartWithFullVersion(23);
		Assert.Equal("60", Number(1));
		Disco disco = Put(23, 1, 8, GridElement.CEILING).GetComponent<Disco>();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		ragdoll.SetPosition(new Vector2(-5f, 1.5f));                  // the whole ragdoll in its reach
		Host.Run(10f);
		Assert.Equal(10f / 30f, Progress(1), 1);

		// Out of its reach the disco stops; back in, the 30 s start over.
		ragdoll.SetPosition(new Vector2(5f, 1.5f));
		Host.Run(disco.m_attackDelay);
		ragdoll.SetPosition(new Vector2(-5f, 1.5f));
		Host.Run(25f);
		Assert.Equal(25f / 30f, Progress(1), 1);
		Assert.False(Completed(1));
		RunUntil(() => Completed(1), 6f);
	}

	static GameObject Bolt() { return Host.Objects.FirstOrDefault(g => g.name == "bolt" && g.GetComponent<Collider2D>().enabled); }
}
