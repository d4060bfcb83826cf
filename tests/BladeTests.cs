/*
 * Each test builds as the player would: it starts a game (the full version for the disco), opens
 * the weapon, places it with Put and starts a round. It then moves ragdoll parts into or out of
 * reach and drives the clock with RunUntil or Host.Run. The weapon's private m_damage and m_ammo
 * are read through Get before the first hit, so a test can check that one hit deals exactly that
 * damage and spends one ammo. NearlyKill leaves only the torso barely alive, so the weapon's next
 * hit brings "fatality", and 2.1 s later the game is back in "build".
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The axe, the saw and the disco ball as the example's templates give them: placed through the
/// grid as the player does, then a round in which a ragdoll part is brought within the weapon's
/// reach, and a kill by the weapon that plays its finishing scene.
/// </summary>
public class BladeTests : HostTest
{
	/// <summary>
	/// Weapon indices as passed to OpenWeapon, Put and StartWithFullVersion.
	/// </summary>
	const int AXE = 9, SAW = 10, DISCO = 23, TELEPORT = 8;

	/// <summary>Every limb and the head die by no weapon and the lowest torso keeps 1 health, so
	/// the weapon's next hit on the torso kills the ragdoll.</summary>
	static void NearlyKill(Game game)
	{
		// ToList walks a snapshot of the parts, so the loop does not depend on the live collection
		// while parts take lethal damage.
		foreach (RagdollPart part in game.GetRagdoll().GetPartsOfRagdoll().ToList())
		{
			// The three torso types are spared because the tests then move T_BODY_1 (axe, disco)
			// or T_BODY_2 (saw) into reach, and that part must still be able to take the killing
			// hit.
			if (part.GetPartType() != RagdollPart.T_BODY_0 && part.GetPartType() != RagdollPart.T_BODY_1 && part.GetPartType() != RagdollPart.T_BODY_2) part.TakeDamage(1e6f, 0);
		}
		RagdollPart body = Part(game, RagdollPart.T_BODY_0);
		// Only T_BODY_0 is brought down, by its health minus one: at 100 health it takes 99 and
		// keeps 1.
		body.TakeDamage(body.GetCurrHealth() - 1f, 0);
	}

	/// <summary>
	/// The part's child "blades" animator counts the blade hits on it; one hit is expected to leave
	/// 1.
	/// </summary>
	static int Blades(RagdollPart part) { return part.transform.Find("blades").GetComponent<Animator>().GetInteger("blades"); }

	[Fact]
	public void AxeChopsThePartInReachTowardsItsSideAndItsKillPlaysBladality()
	{
		Game game = StartGame();
		game.guiManager.GetBuildingGUI().OpenWeapon(AXE, false);
		Axe axe = Put(AXE, 3, 8, GridElement.CEILING).GetComponent<Axe>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-4.3f, 3f, 0f);          // left of the axe: a clockwise swing
		// Read before the round's first hit, so the asserts below can compare against exactly one
		// hit and one spent ammo.
		float damage = Get<float>(axe, "m_damage");
		int ammo = Get<int>(axe, "m_ammo");
		Animator swing = axe.transform.Find("axe_animation").GetComponent<Animator>();

		// The limit is one charge plus 0.1 s, so the first hit must land within the first attack.
		RunUntil(() => game.GetRagdoll().GetTotalDamage() > 0f, axe.m_attackDelay + 0.1f);
		// Equal to two decimals, so no second hit slipped into the same window.
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(axe, "m_ammo"));
		Assert.Equal(1, Blades(head));
		Assert.True(swing.GetBool("clockwise"));
		Assert.Contains(Host.Objects, g => g.name == "axe_blood_decal(Clone)" && g.activeInHierarchy);

		// The head leaves reach, so the next chop must fall on the body part placed where the
		// weapon can hit it.
		head.transform.position = new Vector3(0f, 2.6f, 0f);
		RagdollPart body = Part(game, RagdollPart.T_BODY_1);
		body.transform.position = new Vector3(-3.7f, 3f, 0f);
		NearlyKill(game);
		RunUntil(() => Game.state == "fatality", axe.m_attackDelay + 0.1f);
		// The body sits at a different x from where the head was, and the killing swing must turn
		// the other way.
		Assert.False(swing.GetBool("clockwise"));
		Assert.NotNull(Program.Obj("FatalityManager/bladality(Clone)"));
		// 2.1 s after the kill, the finishing scene must be over and the game back in build.
		Host.Run(2.1f);
		Assert.Equal("build", Game.state);
	}

	[Fact]
	public void SawSpinsThroughTheRoundCutsThePartTouchingItAndItsKillPlaysSawality()
	{
		Game game = StartGame();
		game.guiManager.GetBuildingGUI().OpenWeapon(SAW, false);
		Saw saw = Put(SAW, 3, 0, GridElement.FLOOR).GetComponent<Saw>();
		Animator spin = saw.transform.Find("saw").GetComponent<Animator>();
		// The blade spins only while a round runs, not in build.
		Assert.False(spin.GetBool("spin"));
		game.StartRound();
		Assert.True(spin.GetBool("spin"));
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		leg.transform.position = new Vector3(-4f, -3.6f, 0f);
		float damage = Get<float>(saw, "m_damage");
		int ammo = Get<int>(saw, "m_ammo");

		RunUntil(() => game.GetRagdoll().GetTotalDamage() > 0f, saw.m_attackDelay + 0.1f);
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(saw, "m_ammo"));
		Assert.Equal(1, Blades(leg));

		leg.transform.position = new Vector3(0f, -0.2f, 0f);
		// T_BODY_2 takes the leg's old spot, so the finishing cut lands on the spared torso.
		Part(game, RagdollPart.T_BODY_2).transform.position = new Vector3(-4f, -3.6f, 0f);
		NearlyKill(game);
		RunUntil(() => Game.state == "fatality", saw.m_attackDelay + 0.1f);
		Assert.NotNull(Program.Obj("FatalityManager/sawality(Clone)"));
		Assert.False(spin.GetBool("spin"));
		Host.Run(2.1f);
		Assert.Equal("build", Game.state);
	}

	[Fact]
	public void DiscoSearsThePartItSeesButNotOneBehindAWallAndItsKillPlaysDiskality()
	{
		Game game = StartWithFullVersion(DISCO);
		Disco disco = Put(DISCO, 1, 8, GridElement.CEILING).GetComponent<Disco>();
		game.StartRound();
		Animator lights = disco.transform.Find("disco_animation").GetComponent<Animator>();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-9.7f, 3f, 0f);          // in reach, behind the left wall
		float damage = Get<float>(disco, "m_damage");
		int ammo = Get<int>(disco, "m_ammo");

		// A whole attack delay passes without damage or lights, so the wall blocked the beam and
		// the disco never started.
		Host.Run(disco.m_attackDelay + 0.1f);
		Assert.Equal(0f, game.GetRagdoll().GetTotalDamage());
		Assert.False(lights.GetBool("disco"));

		head.transform.position = new Vector3(-5f, 2.5f, 0f);
		RunUntil(() => game.GetRagdoll().GetTotalDamage() > 0f, disco.m_attackDelay + 0.1f);
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(disco, "m_ammo"));
		Assert.True(head.IsInBurn());
		Assert.True(lights.GetBool("disco"));

		head.transform.position = new Vector3(0f, 2.6f, 0f);
		Part(game, RagdollPart.T_BODY_1).transform.position = new Vector3(-5f, 2.5f, 0f);
		foreach (RagdollPart part in game.GetRagdoll().GetPartsOfRagdoll()) part.StopBurn();  // the kill is the beam's, not the fire's
		NearlyKill(game);
		RunUntil(() => Game.state == "fatality", disco.m_attackDelay + 0.1f);
		Assert.NotNull(Program.Obj("FatalityManager/diskality(Clone)"));
		Assert.False(lights.GetBool("disco"));
		Host.Run(2.1f);
		Assert.Equal("build", Game.state);
	}

	[Fact]
	public void AxeBladeBreaksWhenItsAmmoIsSpentAndIsWholeAgainForTheNextRound()
	{
		Game game = StartGame();
		game.guiManager.GetBuildingGUI().OpenWeapon(AXE, false);
		Axe axe = Put(AXE, 3, 8, GridElement.CEILING).GetComponent<Axe>();
		game.StartRound();
		Part(game, RagdollPart.T_HEAD).transform.position = new Vector3(-4.3f, 3f, 0f);
		GameObject blade = axe.transform.Find("axe_animation/blade").gameObject;
		GameObject broken = axe.transform.Find("axe_animation/broken_blade").gameObject;
		Assert.False(broken.activeSelf);

		// The limit allows every base ammo at one per attack delay, plus 0.5 s.
		RunUntil(() => !axe.HaveAmmo(), axe.m_baseAmmo * axe.m_attackDelay + 0.5f);
		RunUntil(() => broken.activeSelf, axe.m_attackDelay + 0.1f);  // once it would have charged again
		Assert.False(blade.activeSelf);

		// With the next build phase, the blade is whole again and the ammo refilled.
		RunUntil(() => Game.state == "build", 3f);
		Assert.True(blade.activeSelf);
		Assert.False(broken.activeSelf);
		Assert.True(axe.HaveAmmo());
	}

	[Fact]
	public void AxeUpgradesSharpenThenWeightItsBlade()
	{
		Game game = StartGame();
		game.guiManager.GetBuildingGUI().OpenWeapon(AXE, false);
		Axe axe = Put(AXE, 3, 8, GridElement.CEILING).GetComponent<Axe>();
		PlayerMoney.IncEuros(10);
		game.guiManager.ShowUpgradesGUI();
		Host.Step();
		WeaponInfoForUpgrade cell = Program.Obj("Canvas/UpgradesGUI_holder/UpgradesGUI_mobile/melee/axe").GetComponent<WeaponInfoForUpgrade>();

		// ShowInfo comes before each UpgradeSelectedWeapon, so the axe is the selected weapon for
		// both upgrades.
		cell.ShowInfo();
		game.guiManager.GetUpgradesGUI().UpgradeSelectedWeapon();
		// The second level gives 1.5 times the base damage and the third twice it: a base of 10
		// gives 15, then 20.
		Assert.Equal(axe.m_baseDamage * 1.5f, Get<float>(axe, "m_damage"));
		cell.ShowInfo();
		game.guiManager.GetUpgradesGUI().UpgradeSelectedWeapon();
		Assert.Equal(3, axe.GetLevel());
		Assert.Equal(axe.m_baseDamage * 2f, Get<float>(axe, "m_damage"));
	}

	[Fact]
	public void DiscoBeamStopsAtAPortalsWallForDisco()
	{
		Game game = StartWithFullVersion(DISCO, TELEPORT);
		PlayerMoney.IncDollars(1000);
		Disco disco = Put(DISCO, 1, 8, GridElement.CEILING).GetComponent<Disco>();
		// Placing the teleport puts its partner in hand after a step, and Grid().Place sets that
		// partner on the right wall.
		Put(TELEPORT, 0, 6, GridElement.LEFT);
		Host.Step();                                                   // the partner comes into hand
		Assert.True(Grid().Place(14, 4, GridElement.RIGHT));
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-8f, 1f, 0f);            // in reach, behind the portal

		// A full attack delay with no damage shows that the portal's wall stopped the beam.
		Host.Run(disco.m_attackDelay + 0.1f);
		Assert.Equal(0f, game.GetRagdoll().GetTotalDamage());
	}
}
