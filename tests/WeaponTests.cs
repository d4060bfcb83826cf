/*
 * Tests that place weapons through the grid, start a round, move a ragdoll part into place, then
 * drive contacts with Host.Trigger and Host.Collide and animation clip ends with
 * AttackEnded.AttackEnd by hand. Private fields such as m_ammo, m_damage and m_state are read by
 * name through Get, so renaming them breaks these tests. A shot is measured by RunUntilShot as the
 * change in the ragdoll's total damage and in the part's health, the part taking 85% of the
 * weapon's damage. Progress displays are compared through Arc and Segments or a bar's x scale.
 * Later tests check placements and money across Restart and between the normal game and sandbox.
 */
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The mine and the guns as the example's templates give them: placed through the grid as the
/// player does, then a round in which a ragdoll part comes within reach (contacts and animation
/// events delivered as the physics and the animations would).
/// </summary>
public class WeaponTests : HostTest
{
	/// <summary>
	/// Weapon indices; the same number picks the weapon in SelectWeapon, GetCost, OpenWeapon and
	/// StartWithFullVersion.
	/// </summary>
	const int MINE = 0, MINIGUN = 5, BLOCK = 11, GUN = 6, LIGHTNING = 13, SHOTGUN = 19, SAWGUN = 24, LASER = 28, ICEGUN = 33, MINI_LASER = 34;

	[Fact]
	public void WeaponIsPaidOnPlacingRefusedWhereItsMaskForbidsMovedAndRefundedOnDelete()
	{
		StartGame();
		PlacementGrid grid = Grid();
		// Money and price are read first so later assertions are relative to them.
		int money = PlayerMoney.GetDollars();
		int price = grid.GetCost(MINE);

		Assert.False(grid.SelectWeapon(MINIGUN));             // not opened yet
		Assert.True(grid.SelectWeapon(MINE));
		Host.Step();
		Assert.False(grid.Place(7, 4, GridElement.CENTER));   // a level 1 mine lies on the floor only
		Assert.False(grid.Place(0, 4, GridElement.LEFT));
		// Refused placements take no dollars.
		Assert.Equal(money, PlayerMoney.GetDollars());
		Assert.True(grid.Place(7, 0, GridElement.FLOOR));
		Assert.Equal(money - price, PlayerMoney.GetDollars());
		GridElement mine = At(7, 0);
		// Column 7 puts the mine at x 0; the move to column 3 below puts it at x -4, one unit per
		// column.
		Assert.Equal(new Vector3(0f, -4.5f, 0f), mine.transform.position);
		Host.Step();
		money = PlayerMoney.GetDollars();                     // the first mine's achievement pays too

		Assert.True(grid.SelectWeapon(MINE));
		Host.Step();
		Assert.False(grid.Place(7, 0, GridElement.FLOOR));    // the cell is taken
		grid.DeleteSelected();                                // a new one in hand just goes away
		Assert.Equal(money, PlayerMoney.GetDollars());

		// Picking a placed weapon up and putting it down elsewhere costs nothing and keeps the
		// same object, as Assert.Same checks.
		Assert.True(grid.PickObjectAt(7, 0));
		Assert.False(grid.Place(3, 2, GridElement.CENTER));
		Assert.True(grid.Place(3, 0, GridElement.FLOOR));
		Assert.Equal(money, PlayerMoney.GetDollars());
		Assert.Same(mine, At(3, 0));
		Assert.Equal(new Vector3(-4f, -4.5f, 0f), mine.transform.position);

		Assert.True(grid.PickObjectAt(3, 0));
		grid.DeleteSelected();
		Host.Step();
		// == is used rather than Assert.Null because Unity's equality treats a destroyed object as
		// null.
		Assert.True(mine == null);
		// The refund equals the price paid, and the room's setup cost drops back to 0.
		Assert.Equal(money + price, PlayerMoney.GetDollars());
		Assert.Equal(0, grid.GetCurrentRoomSetupCost());

		Game.instance.guiManager.GetBuildingGUI().OpenWeapon(BLOCK, false);
		Put(BLOCK, 7, 4, GridElement.CENTER);
		Assert.False(grid.SelectWeapon(BLOCK));               // one block at most (WeaponsCounter)
	}

	[Fact]
	public void PlacingAWeaponAtTheSpendStepOfTheTutorialBringsTheStartButtonBack()
	{
		Game game = StartGame();
		// Progress and GUI stage are both set to STEP_7, where the start button is hidden; placing
		// a weapon moves progress to STEP_8 and shows it.
		GameSave.SetTutorialProgress2(GameSave.STEP_7);
		game.guiManager.SetTutorialStage2(GameSave.STEP_7);
		GameObject start = Program.Obj("Canvas/BuildingGUI_holder/BuildingGUI_mobile/b_StartGame");
		Assert.False(start.activeSelf);

		Put(MINE, 7, 0, GridElement.FLOOR);

		Assert.Equal(GameSave.STEP_8, GameSave.GetTutorialProgress());
		Assert.True(start.activeSelf);
	}

	[Fact]
	public void MineBlastsThePartThatTouchesItAndIsBackAfterTheRound()
	{
		Game game = StartGame();
		Mine mine = Put(MINE, 7, 0, GridElement.FLOOR).GetComponent<Mine>();
		Vector3 place = mine.transform.position;
		game.StartRound();
		RagdollPart body = Part(game, RagdollPart.T_BODY_2);
		// The part is moved onto the mine. Blast is damage × (1 − distance to radius_renderer /
		// m_impulseRadius): at distance 0 it adds a full damage, and at half the radius it adds
		// half.
		body.transform.position = place;
		float damage = Get<float>(mine, "m_damage");
		float blast = damage * (1f - Vector2.Distance(body.transform.position, mine.transform.Find("radius_renderer").position) / mine.m_impulseRadius);

		Host.Trigger(mine.gameObject, body.gameObject);
		Assert.Equal(damage + blast, game.GetRagdoll().GetTotalDamage(), 2);  // the hit, then the blast
		// The one ammo is spent and mine_holder is hidden.
		Assert.Equal(0, Get<int>(mine, "m_ammo"));
		Assert.False(mine.transform.Find("mine_holder").gameObject.activeSelf);
		Host.Trigger(mine.gameObject, Part(game, RagdollPart.T_HEAD).gameObject);
		Assert.Equal(damage + blast, game.GetRagdoll().GetTotalDamage(), 2);  // it went off once

		// Within three seconds of host time the game is back in "build", and the mine is shown
		// again at its place with its one ammo.
		Host.Run(3f);
		Assert.Equal("build", Game.state);
		Assert.True(mine.gameObject.activeSelf);
		Assert.True(mine.transform.Find("mine_holder").gameObject.activeSelf);
		Assert.Equal(place, mine.transform.position);
		Assert.Equal(1, Get<int>(mine, "m_ammo"));
	}

	[Fact]
	public void MineOnTheBlockBlastsThePartThatTouchesIt()
	{
		Game game = StartGame();
		game.guiManager.GetBuildingGUI().OpenWeapon(BLOCK, false);
		// The mine goes at (7,3) with a FLOOR placement, right above the block at (7,2).
		Put(BLOCK, 7, 2, GridElement.CENTER);
		Mine mine = Put(MINE, 7, 3, GridElement.FLOOR).GetComponent<Mine>();
		game.StartRound();
		RagdollPart body = Part(game, RagdollPart.T_BODY_2);
		body.transform.position = mine.transform.position;

		Host.Trigger(mine.gameObject, body.gameObject);
		Assert.Equal(0, Get<int>(mine, "m_ammo"));
		Assert.True(game.GetRagdoll().GetTotalDamage() > Get<float>(mine, "m_damage"));   // the hit and the blast
	}

	[Fact]
	public void ChargedCannonFiresAfterItsChargeWaitsForItsClipAndHidesWhenEmpty()
	{
		Game game = StartWithFullVersion(GUN);
		Gun gun = Put(GUN, 0, 4, GridElement.LEFT).GetComponent<Gun>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-5f, 2.5f, 0f);
		int ammo = Get<int>(gun, "m_ammo");
		float damage = Get<float>(gun, "m_damage");
		Transform cannon = gun.transform.Find("cannon_weapon");

		// RunUntilShot waits up to m_attackDelay + 0.5 seconds for the ammo to drop.
		Hit hit = RunUntilShot(gun, game, head, gun.m_attackDelay);
		Assert.Equal(damage, hit.total, 2);
		Assert.Equal(damage * 0.85f, hit.part, 2);                   // 15% goes to the body
		Assert.Equal(ammo - 1, Get<int>(gun, "m_ammo"));
		// With 4 ammo, for example, one shot leaves 3 of 4, so the arc must have ceil(32 × 3 / 4)
		// = 24 segments.
		Assert.Equal(Segments(ammo - 1, ammo), Arc(cannon.Find("circle_progressor")));
		Assert.Equal(45f, cannon.localEulerAngles.z, 1);               // aimed at the head

		Host.Run(gun.m_attackDelay + 0.2f);                          // no new shot until the clip ends
		Assert.Equal(ammo - 1, Get<int>(gun, "m_ammo"));
		// Each later shot needs the previous clip's end first; the loop runs ammo − 1 times and
		// empties the clip.
		for (int i = 1; i < ammo; i++)
		{
			cannon.GetComponent<AttackEnded>().AttackEnd();
			RunUntilShot(gun, game, head, gun.m_attackDelay);
		}
		Assert.Equal(0, Get<int>(gun, "m_ammo"));
		// A clip end with no ammo left hides the cannon within two steps.
		cannon.GetComponent<AttackEnded>().AttackEnd();
		Host.Step();
		Host.Step();
		Assert.False(cannon.gameObject.activeSelf);
	}

	[Fact]
	public void ShotgunHitsWhenItsClipEndsWoundsThePartAndHidesWhenEmpty()
	{
		Game game = StartGame();
		game.guiManager.GetBuildingGUI().OpenWeapon(SHOTGUN, false);
		Shotgun shotgun = Put(SHOTGUN, 0, 4, GridElement.LEFT).GetComponent<Shotgun>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-6f, 0f, 0f);
		int ammo = Get<int>(shotgun, "m_ammo");
		float damage = Get<float>(shotgun, "m_damage");
		Transform anim = shotgun.transform.Find("shotgun_animation");
		float health = head.GetCurrHealth();

		// After the delay the attack animation runs, but health is unchanged until the clip end is
		// delivered.
		Host.Run(shotgun.m_attackDelay + 0.1f);
		Assert.True(anim.GetComponent<Animator>().GetBool("attack"));
		Assert.Equal(health, head.GetCurrHealth());                  // the shot waits for its clip

		float total = game.GetRagdoll().GetTotalDamage();
		anim.GetComponent<AttackEnded>().AttackEnd();
		Host.Step();
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage() - total, 2);
		Assert.Equal(damage * 0.85f, health - head.GetCurrHealth(), 2);
		Assert.Equal(ammo - 1, Get<int>(shotgun, "m_ammo"));
		// The bar's x scale is the remaining share: with 5 ammo, 4 / 5 = 0.8 after one shot.
		Assert.Equal((ammo - 1f) / ammo, anim.Find("progressor/bar").localScale.x, 3);
		Assert.Equal(1, head.transform.Find("bullets").GetComponent<Animator>().GetInteger("bullets"));
		// Exactly one Sleeve object without a parent exists after the shot.
		Assert.Single(Host.Objects, g => g.GetComponent<Sleeve>() != null && g.transform.parent == null);

		// Each further shot is the delay, then the clip end, then a step.
		for (int i = 1; i < ammo; i++)
		{
			Host.Run(shotgun.m_attackDelay);
			anim.GetComponent<AttackEnded>().AttackEnd();
			Host.Step();
		}
		Assert.Equal(0, Get<int>(shotgun, "m_ammo"));
		// One more step passes before the animation object is checked as hidden.
		Host.Step();
		Assert.False(anim.gameObject.activeSelf);
	}

	[Fact]
	public void SawgunLaunchesABladeAtItsClipEndAndTheBladeCutsThePartItHits()
	{
		Game game = StartWithFullVersion(SAWGUN);
		Sawgun sawgun = Put(SAWGUN, 0, 4, GridElement.LEFT).GetComponent<Sawgun>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-4f, 0f, 0f);
		int ammo = Get<int>(sawgun, "m_ammo");
		float damage = Get<float>(sawgun, "m_damage");
		Transform anim = sawgun.transform.Find("suriken_animation");

		Host.Run(sawgun.m_attackDelay + 0.1f);
		// No blade exists before the clip end; it is launched only when AttackEnd is delivered.
		Assert.Null(Blade());
		anim.GetComponent<AttackEnded>().AttackEnd();
		Host.Step();
		GameObject blade = Blade();
		Assert.NotNull(blade);
		Assert.Equal(ammo - 1, Get<int>(sawgun, "m_ammo"));
		Assert.True(blade.GetComponent<Rigidbody2D>().velocity.x > 0f);  // flies toward the head

		float health = head.GetCurrHealth();
		float total = game.GetRagdoll().GetTotalDamage();
		// A collision delivers the blade's hit; damage is read from the totals and health captured
		// just before.
		Host.Collide(blade, head.gameObject);
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage() - total, 2);
		Assert.Equal(damage * 0.85f, health - head.GetCurrHealth(), 2);
		Assert.Equal(ammo - 1, Get<int>(sawgun, "m_ammo"));            // the blade was paid at launch
		Assert.Equal(1, head.transform.Find("blades").GetComponent<Animator>().GetInteger("blades"));
		Host.Collide(blade, head.gameObject);                          // a blade cuts once
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage() - total, 2);

		Host.Run(sawgun.m_attackDelay);
		// After another delay the bar still shows ammo − 1, since the next blade waits for a clip
		// end.
		Assert.Equal((ammo - 1f) / ammo, anim.Find("progressor/bar").localScale.x, 3);
		for (int i = 1; i < ammo; i++)
		{
			anim.GetComponent<AttackEnded>().AttackEnd();
			Host.Step();
			// Last takes the newest object named "suriken", so earlier blades are not hit again.
			Host.Collide(Host.Objects.Last(g => g.name == "suriken"), head.gameObject);
			Host.Run(sawgun.m_attackDelay);
		}
		Assert.Equal(0, Get<int>(sawgun, "m_ammo"));
		// After the last blade the animation is hidden without another clip end.
		Assert.False(anim.gameObject.activeSelf);
	}

	[Fact]
	public void LaserBeamBurnsThePartItMeetsAndSwitchesOffWhenEmpty()
	{
		Game game = StartWithFullVersion(LASER);
		LaserGun laser = Put(LASER, 0, 4, GridElement.LEFT).GetComponent<LaserGun>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-5f, 0f, 0f);
		int ammo = Get<int>(laser, "m_ammo");
		float damage = Get<float>(laser, "m_damage");
		Transform anim = laser.transform.Find("laser_anim");

		Hit hit = RunUntilShot(laser, game, head, laser.m_attackDelay);
		Assert.Equal(damage, hit.total, 2);
		Assert.Equal(damage * 0.85f, hit.part, 2);
		// The hit turns the ray on and sets the head burning.
		Assert.True(anim.Find("laser_ray").gameObject.activeSelf);
		Assert.True(head.IsInBurn());
		// A short run passes before the bar is read.
		Host.Run(0.05f);
		Assert.Equal((ammo - 1f) / ammo, anim.Find("progressor/bar").localScale.x, 3);

		head.transform.position = new Vector3(-4f, 3.5f, 0f);         // out of the beam, still in reach
		Host.Run(laser.m_attackDelay + 0.1f);
		Assert.Equal(45f, anim.localEulerAngles.z, 1);                // the beam turns after it
		// The time limit is twice ammo × m_attackDelay; with 10 ammo and a 0.5 s delay, for
		// example, it is 10 seconds.
		RunUntil(() => Get<int>(laser, "m_ammo") == 0, ammo * laser.m_attackDelay * 2f);
		// One more delay after the ammo ends turns off both the animation and its ray.
		Host.Run(laser.m_attackDelay + 0.1f);
		Assert.False(anim.gameObject.activeSelf);
		Assert.False(anim.Find("laser_ray").gameObject.activeSelf);
	}

	[Fact]
	public void MiniLaserPairBurnsAPartInItsBeamSpendingBothAmmoAndStopsWhenEmpty()
	{
		Game game = StartWithFullVersion(MINI_LASER);
		// Money is read before either part, since both are paid.
		int money = PlayerMoney.GetDollars();
		MiniLaser first = Put(MINI_LASER, 0, 4, GridElement.LEFT).GetComponent<MiniLaser>();
		Host.Step();                                                  // the partner comes into hand
		// The partner is put on the opposite wall; the weapon at that cell is the main part, and
		// its connected part is the first one.
		Assert.True(Grid().Place(14, 4, GridElement.RIGHT));
		MiniLaser main = At(14, 4).GetComponent<MiniLaser>();
		Assert.Equal(money - 2 * Grid().GetCost(MINI_LASER), PlayerMoney.GetDollars());
		Assert.Same(first.gameObject, main.GetConnectedPart());
		Host.Step();
		BoxCollider2D beam = main.transform.Find("ray").GetComponent<BoxCollider2D>();
		Assert.Equal(14.4f, beam.size.x, 2);                          // from one radius point to the other

		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		// The head is at the origin, but a second of running does no damage until the beam's
		// trigger is delivered below.
		head.transform.position = new Vector3(0f, 0f, 0f);
		Host.Run(1f);
		Assert.Equal(0f, game.GetRagdoll().GetTotalDamage());          // near, but not in the beam yet
		Host.Trigger(beam.gameObject, head.gameObject);
		int ammo = Get<int>(main, "m_ammo");
		float damage = Get<float>(main, "m_damage");

		Hit hit = RunUntilShot(main, game, head, main.m_attackDelay);
		Assert.Equal(damage, hit.total, 2);
		Assert.Equal(damage * 0.85f, hit.part, 2);
		// A shot spends ammo on the first part too, not only on the main one.
		Assert.Equal(ammo - 1, Get<int>(first, "m_ammo"));
		Host.Step();
		// The arc is read one step after the shot.
		Assert.Equal(Segments(ammo - 1, ammo), Arc(main.transform.Find("minilaser_base/circle_progressor")));

		RunUntil(() => Get<int>(main, "m_ammo") == 0, ammo * main.m_attackDelay * 2f);
		Assert.Equal(0, Get<int>(first, "m_ammo"));
		// After the ammo ends, another second adds no damage and the attack animation is off.
		float total = game.GetRagdoll().GetTotalDamage();
		Host.Run(1f);
		Assert.Equal(total, game.GetRagdoll().GetTotalDamage());
		Assert.False(main.transform.Find("minilaser_animation").GetComponent<Animator>().GetBool("attack"));
	}

	[Fact]
	public void TeslaPairShocksAPartBetweenTheCoilsUntilItsAmmoEnds()
	{
		Game game = StartWithFullVersion(LIGHTNING);
		Tesla first = Put(LIGHTNING, 3, 0, GridElement.FLOOR).GetComponent<Tesla>();
		Host.Step();
		// Coils on floor cells 3 and 11; each becomes the other's connected part.
		Assert.True(Grid().Place(11, 0, GridElement.FLOOR));
		Tesla main = At(11, 0).GetComponent<Tesla>();
		Assert.Same(first.gameObject, main.GetConnectedPart());
		Assert.Same(main.gameObject, first.GetConnectedPart());
		Host.Step();
		Host.Step();
		GameObject ray = main.transform.Find("ray").gameObject;
		// Only the main coil's ray is shown; its length of 8 matches the 11 − 3 columns between
		// the coils, at one unit per column.
		Assert.True(ray.activeSelf);
		Assert.False(first.transform.Find("ray").gameObject.activeSelf);
		Assert.Equal(8f, ray.GetComponent<BoxCollider2D>().size.x, 2);

		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		// The head is placed between the coils, near the floor, and the ray's trigger is then
		// delivered.
		head.transform.position = new Vector3(0f, -4.1f, 0f);
		Host.Trigger(ray, head.gameObject);
		int ammo = Get<int>(main, "m_ammo");
		float damage = Get<float>(main, "m_damage");

		Hit hit = RunUntilShot(main, game, head, main.m_attackDelay);
		Assert.Equal(damage, hit.total, 2);
		Assert.Equal(damage * 0.85f, hit.part, 2);
		// The hit leaves the head in shock and keeps the Lighting effect going.
		Assert.True(head.inShock);
		Assert.True(main.GetComponentInChildren<Lighting>().m_continue);
		Host.Step();
		Assert.Equal(ammo - 1, Get<int>(first, "m_ammo"));            // the partner follows the main coil
		Assert.Equal((ammo - 1f) / ammo, main.transform.Find("tesla_animation/progressor/bar").localScale.x, 3);

		RunUntil(() => Get<int>(main, "m_ammo") == 0, ammo * main.m_attackDelay * 2f);
		float total = game.GetRagdoll().GetTotalDamage();
		Host.Run(1.5f);
		Assert.Equal(0, Get<int>(first, "m_ammo"));
		Assert.False(main.GetComponentInChildren<Lighting>().m_continue);
		Assert.True(game.GetRagdoll().GetTotalDamage() - total < damage);  // the shock fades; no more strikes
	}

	[Fact]
	public void IcegunFreezesThePartInFrontOfItAndStopsWhenEmpty()
	{
		Game game = StartWithFullVersion(ICEGUN);
		icegun gun = Put(ICEGUN, 0, 4, GridElement.LEFT).GetComponent<icegun>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-6f, 0f, 0f);
		int ammo = Get<int>(gun, "m_ammo");
		float damage = Get<float>(gun, "m_damage");
		ParticleSystem frost = gun.transform.Find("frost_gun_animation/frost_animation/frost_particles").GetComponent<ParticleSystem>();
		// No frost plays before the first attack.
		Assert.False(frost.isPlaying);

		Hit hit = RunUntilShot(gun, game, head, gun.m_attackDelay);
		Assert.Equal(damage, hit.total, 2);
		Assert.Equal(damage * 0.85f, hit.part, 2);
		// The hit freezes the ragdoll and starts the frost.
		Assert.True(game.GetRagdoll().IsFrozen());
		Assert.True(frost.isPlaying);
		Assert.True(gun.IsAttacking());
		Assert.Equal(Segments(ammo - 1, ammo), Arc(gun.transform.Find("circle_progressor")));

		RunUntil(() => Get<int>(gun, "m_ammo") == 0, ammo * gun.m_attackDelay * 2f);
		// One step after the ammo ends, the frost and the attack stop.
		Host.Step();
		Assert.False(frost.isPlaying);
		Assert.False(gun.IsAttacking());
		Assert.Equal(6, Get<int>(gun, "m_state"));                    // hidden
	}

	[Fact]
	public void PlacedWeaponsComeBackAfterRestartWithoutBeingPaidAgain()
	{
		Game game = StartWithFullVersion(LIGHTNING);
		game.guiManager.GetBuildingGUI().OpenWeapon(SHOTGUN, false);
		Put(MINE, 7, 0, GridElement.FLOOR);
		Put(SHOTGUN, 14, 2, GridElement.RIGHT);
		Put(LIGHTNING, 3, 0, GridElement.FLOOR);
		Host.Step();
		// The second coil is placed from hand after a step, as in the tesla test.
		Assert.True(Grid().Place(11, 0, GridElement.FLOOR));
		// Money and setup cost are read after all placements; Restart must neither charge them
		// again nor lose them.
		int money = PlayerMoney.GetDollars();
		int cost = Grid().GetCurrentRoomSetupCost();

		game = Restart();

		Assert.Equal(money, PlayerMoney.GetDollars());
		Assert.Equal(cost, Grid().GetCurrentRoomSetupCost());
		Assert.NotNull(At(7, 0).GetComponent<Mine>());
		GridElement shotgun = At(14, 2);
		Assert.NotNull(shotgun.GetComponent<Shotgun>());
		Assert.Equal(GridElement.RIGHT, shotgun.GetMyPlacement());
		// The shotgun comes back on the RIGHT side of cell (14,2), at (7.5, −2).
		Assert.Equal(new Vector3(7.5f, -2f, 0f), shotgun.transform.position);
		Tesla main = At(11, 0).GetComponent<Tesla>();
		// The coil pair is connected again after Restart, and its ray shows after a step.
		Assert.Same(At(3, 0).gameObject, main.GetConnectedPart());
		Host.Step();
		Assert.True(main.transform.Find("ray").gameObject.activeSelf);
	}

	// ----- helpers -----

	struct Hit { public float total, part; }

	/// <summary>
	/// The first object named "suriken", or null when no blade exists.
	/// </summary>
	static GameObject Blade() { return Host.Objects.FirstOrDefault(g => g.name == "suriken"); }

	/// <summary>Steps frames until the weapon spends an ammo; returns the damage that frame dealt.</summary>
	static Hit RunUntilShot(BaseWeapon weapon, Game game, RagdollPart part, float delay)
	{
		// Ammo, total damage and the part's health are read before stepping; the returned Hit
		// holds their changes over that run.
		int ammo = Get<int>(weapon, "m_ammo");
		float total = game.GetRagdoll().GetTotalDamage();
		float health = part.GetCurrHealth();
		// The run gives up after delay + 0.5 seconds; the caller's assertions then fail on a Hit
		// with no damage.
		RunUntil(() => Get<int>(weapon, "m_ammo") < ammo, delay + 0.5f);
		return new Hit { total = game.GetRagdoll().GetTotalDamage() - total, part = health - part.GetCurrHealth() };
	}

	/// <summary>Segments of the arc a circle progressor draws, and those of cur out of max (32 for all).</summary>
	static int Arc(Transform progressor) { return progressor.GetComponent<MeshFilter>().mesh.vertices.Length / 2 - 1; }
	/// <summary>
	/// Segments rounds up: 1 of 3 gives ceil(10.67) = 11. Arc counts vertex pairs minus one, so an
	/// arc of n segments has 2(n + 1) vertices.
	/// </summary>
	static int Segments(int cur, int max) { return Mathf.CeilToInt(32f * cur / max); }

	[Fact]
	public void PlacementsInSandboxAreKeptApartFromTheNormalGame()
	{
		Game game = StartGame();
		Put(MINE, 7, 0, GridElement.FLOOR);
		// Money and setup cost of the normal game, compared again after coming back from sandbox.
		int money = PlayerMoney.GetDollars(), cost = Grid().GetCurrentRoomSetupCost();
		GameSave.OpenSandbox();
		game.ChooseSandbox(true);
		game = Restart();
		Assert.Equal(0, Grid().GetCurrentRoomSetupCost());          // no bought mine here to refund
		Put(MINE, 3, 0, GridElement.FLOOR);
		// Placing in sandbox leaves the dollars unchanged.
		Assert.Equal(money, PlayerMoney.GetDollars());

		// Sandbox is turned off and the normal game is restarted.
		game.ChooseSandbox(false);
		Restart();
		Assert.Equal(cost, Grid().GetCurrentRoomSetupCost());
		Assert.NotNull(At(7, 0).GetComponent<Mine>());
		// No grid element at column 3 with a placement other than 0 remains, so the sandbox mine
		// is not in the normal game.
		Assert.DoesNotContain(Host.Objects, g => g.GetComponent<GridElement>() is GridElement e && e.cellX == 3 && e.GetMyPlacement() != 0);
		Assert.Equal(money, PlayerMoney.GetDollars());
	}
}
