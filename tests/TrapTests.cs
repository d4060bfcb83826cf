/*
 * These tests build each weapon on the grid, start a round and move a ragdoll part into place.
 * They then hand the weapon a contact with Host.Trigger or Host.Collide and check the damage,
 * ammo, joints and rigidbody settings that follow. StartWithFullVersion takes the weapons a test
 * uses, Put places one at a cell and side, and Get reads fields by name, such as m_damage and
 * m_ammo, so expected values come from the prefab rather than from copied numbers. Waits use
 * Host.Run or RunUntil with a condition and a time limit, and the helpers at the end compute blast
 * totals, find objects by name and probe for floor.
 */
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The traps, explosives, portals and fields as the example's templates give them: placed through
/// the grid as the player does, then a round in which a ragdoll part is brought into the weapon's
/// sensor or reach (contacts delivered as the physics would).
/// </summary>
public class TrapTests : HostTest
{
	/// <summary>
	/// Palette indices passed to StartWithFullVersion, Put and SelectWeapon.
	/// </summary>
	const int MINE = 0, SPRING = 1, GRAVITY_GUN = 7, TELEPORT = 8, HOOK = 12, STAKE = 17, BARREL = 18, WATER = 21, SPIKE = 26, ZERO_GRAVITY = 29, GRANATOMET = 30, MONSTRO = 32;

	// ----- traps -----

	[Fact]
	public void SpikesPinThePartBleedItEveryTickAndLetItGo()
	{
		Game game = StartWithFullVersion(SPIKE);
		Spikes spikes = Put(SPIKE, 7, 0, GridElement.FLOOR).GetComponent<Spikes>();
		game.StartRound();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		// The leg is moved above the spikes at cell 7 before the contact is delivered.
		leg.transform.position = new Vector3(0f, -4.2f, 0f);
		float damage = Get<float>(spikes, "m_damage");
		int ammo = Get<int>(spikes, "m_ammo");

		// The pin takes effect inside the trigger call, before any frame.
		Host.Trigger(spikes.transform.Find("sensor").gameObject, leg.gameObject);
		Assert.Equal(200f, leg.rigidbody.drag);                       // held
		Assert.Equal(0f, leg.rigidbody.gravityScale);
		Assert.True(game.GetRagdoll().IsOnSpikes());
		// Each tick spends one ammo, so waiting for the ammo to drop, for at most one attack delay
		// plus 0.1 s, marks one tick.
		RunUntil(() => Get<int>(spikes, "m_ammo") < ammo, spikes.m_attackDelay + 0.1f);
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage(), 2);
		RunUntil(() => Get<int>(spikes, "m_ammo") < ammo - 1, spikes.m_attackDelay + 0.1f);
		Assert.Equal(2f * damage, game.GetRagdoll().GetTotalDamage(), 2);  // one bleed a tick

		// On exit, drag and gravity come back at once, while IsOnSpikes clears only after the next
		// frame.
		Host.Trigger(spikes.transform.Find("sensor").gameObject, leg.gameObject, Phase.Exit);
		Assert.Equal(0f, leg.rigidbody.drag);
		Assert.Equal(1f, leg.rigidbody.gravityScale);
		Host.Step();
		Assert.False(game.GetRagdoll().IsOnSpikes());
		Host.Run(1f);
		// No damage is added in the second after the release, so the bleed stopped with it.
		Assert.Equal(2f * damage, game.GetRagdoll().GetTotalDamage(), 2);
	}

	[Fact]
	public void SpikesThatRunDryOnAPinnedPartHitItNoMoreThanTheirAmmo()
	{
		Game game = StartWithFullVersion(SPIKE);
		Spikes spikes = Put(SPIKE, 7, 0, GridElement.FLOOR).GetComponent<Spikes>();
		game.StartRound();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		leg.transform.position = new Vector3(0f, -4.2f, 0f);
		GameObject sensor = spikes.transform.Find("sensor").gameObject;
		int ammo = Get<int>(spikes, "m_ammo");

		for (int cycle = 0; cycle < 2; cycle++)                       // pinned till each retract; the second runs dry
		{
			// Before each pin the test waits up to 1.1 s for the sensor to come back on; 3.1 s
			// then covers a pinned cycle.
			RunUntil(() => sensor.activeSelf, 1.1f);
			Host.Trigger(sensor, leg.gameObject);
			Host.Run(3.1f);
		}
		Assert.Equal(0, Get<int>(spikes, "m_ammo"));
		// The total equals starting ammo × damage: each ammo bought one hit and none came after it
		// ran out.
		Assert.Equal(ammo * Get<float>(spikes, "m_damage"), game.GetRagdoll().GetTotalDamage(), 2);
	}

	[Fact]
	public void StakePiercesTheBodyHoldsItOnItsJointAndLetsGoAtItsBase()
	{
		Game game = StartWithFullVersion(STAKE);
		Stake stake = Put(STAKE, 7, 0, GridElement.FLOOR).GetComponent<Stake>();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		RagdollPart body = ragdoll.mainBody;
		body.transform.position = new Vector3(0.3f, -3f, 0f);
		Host.Step();
		float damage = Get<float>(stake, "m_damage");
		int ammo = Get<int>(stake, "m_ammo");
		Transform anim = stake.transform.Find("stake 1/animation");

		Host.Trigger(Program.Obj("ragdoll/legL/legL1"), stake.transform.Find("sensor").gameObject);
		Assert.False(anim.GetComponent<Animator>().GetTrigger("attack"));  // only the body starts it
		Host.Trigger(body.gameObject, stake.transform.Find("sensor").gameObject);
		Assert.True(anim.GetComponent<Animator>().GetTrigger("attack"));
		Assert.Equal(0f, body.rigidbody.position.x, 3);                // centred over the stake
		// The contact with fix_sensor is the thrust reaching the body; it deals the damage and
		// spends one ammo.
		Host.Trigger(body.gameObject, anim.Find("fix_sensor").gameObject);
		Assert.Equal(damage, ragdoll.GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(stake, "m_ammo"));
		Host.Run(0.1f);
		// The FixedJoint2D on the stake is checked 0.1 s after the hit: enabled and joined to the
		// body's rigidbody.
		FixedJoint2D joint = anim.Find("stake").GetComponent<FixedJoint2D>();
		Assert.True(joint.enabled);
		Assert.Same(body.rigidbody, joint.connectedBody);
		Assert.True(ragdoll.isOnStake);
		anim.GetComponent<AttackEnded>().AttackEnd();                  // the thrust clip's last frame

		GameObject release = stake.transform.Find("sensorDeleteJoints").gameObject;
		Host.Trigger(Program.Obj("ragdoll/legR/legR1"), release);
		Assert.True(joint.enabled);                                    // not on the contact that pinned it
		Host.Run(0.5f);
		Host.Trigger(Program.Obj("ragdoll/legR/legR1"), release);
		// The second release contact, 0.5 s later, disables the joint and clears isOnStake.
		Assert.False(joint.enabled);
		Assert.False(ragdoll.isOnStake);
		Assert.Equal(10f, body.rigidbody.velocity.y, 2);               // thrown off

		Host.Run(stake.m_attackDelay + 0.1f);                          // retracted and rested
		Thrust(stake, body);
		Assert.True(ragdoll.isOnStake);                                // again in the same round
		Assert.Equal(ammo - 2, Get<int>(stake, "m_ammo"));
		// After RoundEnd and a new round the ammo is back to one less than at the start, so a new
		// round refills it.
		game.RoundEnd();
		Host.Run(0.5f);
		game.StartRound();
		Thrust(stake, game.GetRagdoll().mainBody);
		Assert.True(game.GetRagdoll().isOnStake);                      // and in the next
		Assert.Equal(ammo - 1, Get<int>(stake, "m_ammo"));
	}

	[Fact]
	public void HookCatchesThePartOnAJointTearsAtItAndLetsGoAfterItsTime()
	{
		Game game = StartWithFullVersion(HOOK);
		// The hook hangs from the ceiling at cell (3, 8), and the arm is put at its tip.
		Hook hook = Put(HOOK, 3, 8, GridElement.CEILING).GetComponent<Hook>();
		game.StartRound();
		RagdollPart arm = Part(game, RagdollPart.T_ARM_R_1);
		arm.transform.position = hook.transform.Find("hook").position;
		float damage = Get<float>(hook, "m_damage");
		int ammo = Get<int>(hook, "m_ammo");

		Host.Trigger(hook.transform.Find("sensor").gameObject, arm.gameObject);
		// The catch adds a HingeJoint2D to the hook; Last() takes the newest, because the hook
		// keeps one of its own, as the Single check below shows.
		HingeJoint2D joint = hook.transform.Find("hook").GetComponents<HingeJoint2D>().Last();
		Assert.Same(arm.rigidbody, joint.connectedBody);
		Assert.True(game.GetRagdoll().isOnHook);
		Assert.Equal(ammo - 1, Get<int>(hook, "m_ammo"));               // one ammo a catch
		// The tear comes one attack delay after the catch, not on the catch itself, and spends no
		// more ammo.
		Host.Run(hook.m_attackDelay + 0.05f);
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(hook, "m_ammo"));

		// After two more seconds the hold ends and the added joint is removed.
		Host.Run(2f);
		Assert.False(game.GetRagdoll().isOnHook);
		Assert.Single(hook.transform.Find("hook").GetComponents<HingeJoint2D>());
		float total = game.GetRagdoll().GetTotalDamage();
		Host.Trigger(hook.transform.Find("sensor").gameObject, arm.gameObject);   // resting after a catch
		Assert.False(game.GetRagdoll().isOnHook);
		Assert.Equal(total, game.GetRagdoll().GetTotalDamage());
	}

	[Fact]
	public void HookHoldsItsFullTimeInTheRoundAfterOneStoppedDuringACatch()
	{
		Game game = StartWithFullVersion(HOOK);
		Hook hook = Put(HOOK, 3, 8, GridElement.CEILING).GetComponent<Hook>();
		GameObject sensor = hook.transform.Find("sensor").gameObject;
		float damage = Get<float>(hook, "m_damage");
		game.StartRound();
		Host.Trigger(sensor, Part(game, RagdollPart.T_ARM_R_1).gameObject);
		// The round is stopped 1.3 s into a catch.
		Host.Run(1.3f);
		game.RoundEnd();                                               // the stop button, the arm still on the hook
		Host.Run(0.5f);

		game.StartRound();
		Host.Trigger(sensor, Part(game, RagdollPart.T_ARM_R_1).gameObject);
		// 1.9 s into the new catch it still holds with three tears and lets go 0.2 s later, so the
		// stopped catch did not shorten this hold.
		Host.Run(1.9f);
		Assert.True(game.GetRagdoll().isOnHook);
		Assert.Equal(3f * damage, game.GetRagdoll().GetTotalDamage(), 2);   // a tear each full delay
		Host.Run(0.2f);
		Assert.False(game.GetRagdoll().isOnHook);
	}

	[Fact]
	public void MonsterBitesAgainAfterItsNextJumpInTheSameRound()
	{
		Game game = StartWithFullVersion(MONSTRO);
		Monstro monster = Put(MONSTRO, 7, 0, GridElement.FLOOR).GetComponent<Monstro>();
		game.StartRound();
		GameObject bugs = monster.transform.Find("Bugs").gameObject;
		BulletStat bite = bugs.GetComponent<BulletStat>();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		float damage = Get<float>(monster, "m_damage");
		int ammo = Get<int>(monster, "m_ammo");

		// The Bugs object colliding with the leg bites once; a frame later one ammo is spent and
		// the bite is disarmed.
		Host.Collide(bugs, leg.gameObject);
		Host.Step();
		Assert.Equal(ammo - 1, Get<int>(monster, "m_ammo"));
		Assert.False(bite.m_isActive);
		RunUntil(() => bite.m_isActive, monster.m_attackDelay + 0.1f);   // the next jump arms it
		Host.Collide(bugs, leg.gameObject);
		Host.Step();
		// Two bites in one round: twice the damage and two ammo spent.
		Assert.Equal(2f * damage, game.GetRagdoll().GetTotalDamage(), 2);
		Assert.Equal(ammo - 2, Get<int>(monster, "m_ammo"));
	}

	[Fact]
	public void PiranhaSwimsToALegHangingInThePoolHoldsOnAndBitesIt()
	{
		Game game = StartWithFullVersion(WATER);
		WaterPool pool = Put(WATER, 7, 0, GridElement.FLOOR).GetComponent<WaterPool>();
		Host.Step();
		game.StartRound();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		Fish fish = Latch(pool, leg);
		Host.Run(pool.fishAttackDelay + 0.1f);
		// Holding on is done by parenting: the fish's transform becomes a child of the leg.
		Assert.Same(leg.transform, fish.transform.parent);
		Assert.Equal(Get<float>(pool, "m_damage"), game.GetRagdoll().GetTotalDamage(), 2);

		leg.transform.position = new Vector3(-6f, 2f, 0f);                 // out of the water sideways and above
		Host.Step();
		Assert.Same(pool.transform, fish.transform.parent);
		Assert.Equal(0, pool.fishOnRagdoll);                               // let go once

		Fish other = pool.transform.Find("fish_1").GetComponent<Fish>();   // was chasing the leg
		game.RoundEnd();
		Host.Run(2f);
		game.StartRound();
		Vector3 start = other.transform.position;
		Host.Run(1.5f);
		Assert.True(Vector2.Distance(start, other.transform.position) > 0.2f);   // swims about, not held after the old leg
	}

	[Fact]
	public void PiranhaOnALegThatDiesLetsGoOnce()
	{
		Game game = StartWithFullVersion(WATER);
		WaterPool pool = Put(WATER, 7, 0, GridElement.FLOOR).GetComponent<WaterPool>();
		Host.Step();
		game.StartRound();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		Fish fish = Latch(pool, leg);
		// Latch leaves one fish on the ragdoll.
		Assert.Equal(1, pool.fishOnRagdoll);

		game.GetRagdoll().DealDamage(RagdollPart.T_LEG_L_1, 10000f, (int)WEAPON.WALL, Vector2.zero);   // a hard fall kills it
		Assert.True(leg.isDead);
		Host.Run(pool.fishAttackDelay + 0.1f);
		// When the leg dies the fish goes back under the pool and the count drops to 0, not below.
		Assert.Same(pool.transform, fish.transform.parent);
		Assert.Equal(0, pool.fishOnRagdoll);
	}

	// ----- explosives -----

	[Fact]
	public void SpringThrowsThePartOnItsPadAndTheMinesBlastPushesAway()
	{
		Game game = StartWithFullVersion(SPRING);
		Spring spring = Put(SPRING, 3, 0, GridElement.FLOOR).GetComponent<Spring>();
		Mine mine = Put(MINE, 11, 0, GridElement.FLOOR).GetComponent<Mine>();
		game.StartRound();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		float damage = Get<float>(spring, "m_damage");
		int ammo = Get<int>(spring, "m_ammo");

		// The pad's phBody colliding with the leg deals damage once and spends one ammo.
		Host.Collide(spring.transform.Find("phBody").gameObject, leg.gameObject);
		Assert.Equal(damage, game.GetRagdoll().GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(spring, "m_ammo"));
		Assert.True(leg.rigidbody.velocity.y > head.rigidbody.velocity.y);   // the part on the pad most
		Assert.Equal(7f / 3f, head.rigidbody.velocity.y, 2);                  // and the rest a third
		Assert.Equal(0f, head.rigidbody.velocity.x, 2);
		Host.Collide(spring.transform.Find("phBody").gameObject, leg.gameObject);
		Assert.Equal(ammo - 1, Get<int>(spring, "m_ammo"));                   // not again before its delay

		RagdollPart arm = Part(game, RagdollPart.T_ARM_L_1);
		Vector3 centre = mine.transform.Find("radius_renderer").position;
		// The arm sits 0.6 left of and 0.8 above the blast centre, 1 unit away.
		arm.transform.position = centre + new Vector3(-0.6f, 0.8f, 0f);
		Vector2 before = arm.rigidbody.velocity;
		// The head's contact sets the mine off; the arm is pushed by the blast, not by any contact
		// of its own.
		Host.Trigger(mine.gameObject, head.gameObject);
		Vector2 push = arm.rigidbody.velocity - before;
		Assert.True(push.x < 0f && push.y > 0f);                              // away from the mine
		// The push points straight away from the centre: x / y = -0.6 / 0.8 = -0.75, the arm's own
		// offset.
		Assert.Equal(-0.6f / 0.8f, push.x / push.y, 2);
	}

	[Fact]
	public void GrenadeFliesAtThePartAndItsBlastHurtsEveryPartInItsRadiusByDistance()
	{
		Game game = StartWithFullVersion(GRANATOMET);
		// The launcher is on the left wall at cell (0, 4), and the head is put 3 units left of the
		// room's centre in front of it.
		Granatomet launcher = Put(GRANATOMET, 0, 4, GridElement.LEFT).GetComponent<Granatomet>();
		game.StartRound();
		RagdollPart head = Part(game, RagdollPart.T_HEAD);
		head.transform.position = new Vector3(-3f, 0.5f, 0f);
		int ammo = Get<int>(launcher, "m_ammo");

		// The grenade is found by name once it exists, waiting at most one attack delay plus 0.2
		// s.
		RunUntil(() => Named("grenade") != null, launcher.m_attackDelay + 0.2f);
		GameObject grenade = Named("grenade");
		Host.Step();
		Assert.Equal(ammo - 1, Get<int>(launcher, "m_ammo"));
		Assert.True(grenade.GetComponent<Rigidbody2D>().velocity.x > 0f);   // thrown out of the wall
		// The launch spends one ammo and deals no damage.
		Assert.Equal(0f, game.GetRagdoll().GetTotalDamage());

		// The grenade is moved 0.2 left of the head, and the expected total is computed from that
		// spot before any collision.
		grenade.transform.position = head.transform.position + new Vector3(-0.2f, 0f, 0f);
		GranatometBullet bullet = grenade.GetComponent<GranatometBullet>();
		float expected = Blast(game, grenade.transform.position, bullet.m_explotionRadius, bullet.m_lvl1Damage);
		Host.Collide(grenade, head.gameObject);
		Host.Collide(grenade, Program.Obj("ragdoll/body/body0"));              // one blast for both
		Host.Step();
		Assert.Equal(expected, game.GetRagdoll().GetTotalDamage(), 2);
		// Unity's == against null is true for a destroyed object, so this asserts the grenade was
		// destroyed.
		Assert.True(grenade == null);
	}

	[Fact]
	public void BarrelFliesOffWithTheRagdollAndItsBlastOnTheWallHurtsEveryPartInItsRadius()
	{
		Game game = StartWithFullVersion(BARREL);
		Barrel barrel = Put(BARREL, 7, 0, GridElement.FLOOR).GetComponent<Barrel>();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		Vector3 start = barrel.transform.position;

		// A leg touching the barrel launches it with the ragdoll on it and spends its only ammo.
		Host.Trigger(Program.Obj("ragdoll/legR/legR1"), barrel.gameObject);
		Assert.True(ragdoll.isOnRocket);
		Assert.Equal(0, Get<int>(barrel, "m_ammo"));
		Host.Run(0.5f);
		Assert.Equal(start.x, barrel.transform.position.x, 3);
		Assert.Equal(start.y + 0.5f * barrel.m_speed, barrel.transform.position.y, 1);   // straight up
		Assert.Equal(barrel.m_speed, ragdoll.mainBody.rigidbody.velocity.y, 2);          // carrying the ragdoll

		// The expected total is computed from where the barrel is when it meets the walls.
		float expected = Blast(game, barrel.transform.position, barrel.m_explotionRadius, Get<float>(barrel, "m_damage"));
		Assert.True(expected > 0f);
		Host.Trigger(barrel.gameObject, Program.Obj("walls"));
		Assert.Equal(expected, ragdoll.GetTotalDamage(), 2);
		Assert.False(ragdoll.isOnRocket);
		// After the blast the ragdoll is off the rocket and the barrel's animation object is
		// turned off.
		Assert.False(barrel.transform.Find("barrel_animation").gameObject.activeSelf);
	}

	// ----- portals -----

	[Fact]
	public void PortalPairCutsTheFloorAndMovesTheRagdollThatEntersOneOutOfTheOther()
	{
		Game game = StartWithFullVersion(TELEPORT);
		Teleport first = Put(TELEPORT, 3, 0, GridElement.FLOOR).GetComponent<Teleport>();
		Host.Step();                                                   // the partner comes into hand
		// The second portal is placed with Grid().Place without selecting the weapon again.
		Assert.True(Grid().Place(11, 0, GridElement.FLOOR));
		Teleport second = At(11, 0).GetComponent<Teleport>();
		Assert.True(first.transform.Find("teleport1").gameObject.activeSelf);
		Assert.True(second.transform.Find("teleport2").gameObject.activeSelf);
		Assert.False(second.transform.Find("teleport1").gameObject.activeSelf);
		Assert.False(Grid().SelectWeapon(TELEPORT));                  // one pair only

		game.StartRound();
		Assert.False(FloorBelow(first.transform.Find("anchor").position));   // a gap behind each portal
		Assert.False(FloorBelow(second.transform.Find("anchor").position));
		// Floor elsewhere is untouched, e.g. below (0, -4).
		Assert.True(FloorBelow(new Vector3(0f, -4f, 0f)));

		Ragdoll ragdoll = game.GetRagdoll();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		leg.transform.position = first.transform.Find("anchor").position;
		// shift is the offset between the two anchors; every part must move by exactly that
		// amount.
		Vector3 shift = second.transform.Find("anchor").position - first.transform.Find("anchor").position;
		foreach (RagdollPart p in ragdoll.GetPartsOfRagdoll()) p.rigidbody.velocity = new Vector2(0f, -3f);   // falling in
		Vector3[] before = ragdoll.GetPartsOfRagdoll().Select(p => p.transform.position).ToArray();
		// One leg's contact with the sensor moves the whole ragdoll, seen a frame later.
		Host.Trigger(first.transform.Find("teleportWalls/sensor").gameObject, leg.gameObject);
		Host.Step();
		Vector3[] after = ragdoll.GetPartsOfRagdoll().Select(p => p.transform.position).ToArray();
		for (int i = 0; i < before.Length; i++)
		{
			Assert.Equal(before[i].x + shift.x, after[i].x, 3);
			Assert.Equal(before[i].y + shift.y, after[i].y, 3);
		}
		Host.Run(0.05f);
		Assert.Equal(new Vector2(0f, 10f), leg.rigidbody.velocity);    // out of the floor portal, up, at 10 at least
		// Passing through the portals deals no damage.
		Assert.Equal(0f, ragdoll.GetTotalDamage());
	}

	[Fact]
	public void PortalSucksInAfterThreeSecondsInsideEvenWhenTheLastRoundEndedDuringTheWait()
	{
		Game game = StartWithFullVersion(TELEPORT);
		Teleport first = Put(TELEPORT, 3, 0, GridElement.FLOOR).GetComponent<Teleport>();
		Host.Step();
		Assert.True(Grid().Place(11, 0, GridElement.FLOOR));
		// The wait starts from a contact with sensorGravity; the first round is stopped 1 s into
		// it.
		GameObject sensor = first.transform.Find("teleportWalls/sensorGravity").gameObject;
		game.StartRound();
		Host.Trigger(sensor, Part(game, RagdollPart.T_LEG_L_1).gameObject);
		Host.Run(1f);
		game.RoundEnd();                                               // the stop button, during the wait
		Host.Run(0.5f);

		game.StartRound();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		HingeJoint2D joint = leg.GetComponent<HingeJoint2D>();
		// The leg's hinge limits show the pull: off while it is sucked in, back on after.
		Assert.True(joint.useLimits);
		Host.Trigger(sensor, leg.gameObject);
		for (int i = 0; i < 3; i++)
		{
			game.GetRagdoll().DealDamage(RagdollPart.T_HEAD, 1f, (int)WEAPON.WALL, Vector2.zero);   // keeps the round going
			Host.Run(1f);
		}
		RunUntil(() => !joint.useLimits, 0.3f);                         // loosened and pulled in
		// 0.4 s after the limits went off they are back on.
		Host.Run(0.4f);
		Assert.True(joint.useLimits);
	}

	// ----- fields -----

	[Fact]
	public void GravityGunTakesTheWeightWhileItHoldsTheBodyAndGivesItBack()
	{
		Game game = StartWithFullVersion(GRAVITY_GUN);
		GravityGun gun = Put(GRAVITY_GUN, 0, 4, GridElement.LEFT).GetComponent<GravityGun>();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		// The body is put 3 units left of centre, in the gun's reach; the gun fires on its own
		// after its delay.
		ragdoll.mainBody.transform.position = new Vector3(-3f, 0f, 0f);
		float damage = Get<float>(gun, "m_damage");
		int ammo = Get<int>(gun, "m_ammo");

		RunUntil(() => Get<int>(gun, "m_ammo") < ammo, gun.m_attackDelay + 0.2f);
		Assert.Equal(damage + 12 * gun.m_allPartsDamage, ragdoll.GetTotalDamage(), 2);   // the body, then every part
		Assert.True(ragdoll.GetInGravityGun());
		// While the body is held, every part has gravity scale 0 and drag 0.3.
		Assert.All(ragdoll.GetPartsOfRagdoll(), p => Assert.Equal(0f, p.rigidbody.gravityScale));
		Assert.All(ragdoll.GetPartsOfRagdoll(), p => Assert.Equal(0.3f, p.rigidbody.drag));
		Assert.True(gun.transform.Find("gravity_gun_animation/ray").gameObject.activeSelf);

		ragdoll.mainBody.transform.position = new Vector3(4f, 0f, 0f);   // out of its reach
		// Two frames pass before the release is checked.
		Host.Step();
		Host.Step();
		Assert.False(ragdoll.GetInGravityGun());
		Assert.All(ragdoll.GetPartsOfRagdoll(), p => Assert.Equal(1f, p.rigidbody.gravityScale));
		Assert.All(ragdoll.GetPartsOfRagdoll(), p => Assert.Equal(0f, p.rigidbody.drag));
		Assert.False(gun.transform.Find("gravity_gun_animation/ray").gameObject.activeSelf);
	}

	[Fact]
	public void ZeroGravityFieldFloatsTheRagdollForItsTimeOncePerChargeThenRestoresIt()
	{
		Game game = StartWithFullVersion(ZERO_GRAVITY);
		ZeroGravity field = Put(ZERO_GRAVITY, 7, 0, GridElement.FLOOR).GetComponent<ZeroGravity>();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		RagdollPart leg = Part(game, RagdollPart.T_LEG_L_1);
		GameObject sensor = field.transform.Find("sensor").gameObject;
		float damage = Get<float>(field, "m_damage");
		int ammo = Get<int>(field, "m_ammo");

		// The leg's contact with the sensor spends one charge, deals m_damage and floats every
		// part at once.
		Host.Trigger(leg.gameObject, sensor);
		Assert.Equal(damage, ragdoll.GetTotalDamage(), 2);
		Assert.Equal(ammo - 1, Get<int>(field, "m_ammo"));
		Assert.True(ragdoll.GetInZeroG());
		Assert.All(ragdoll.GetPartsOfRagdoll(), p => Assert.Equal(0f, p.rigidbody.gravityScale));
		Assert.True(field.transform.Find("gravity_move").GetComponent<Animator>().GetBool("activated"));
		Host.Trigger(Program.Obj("ragdoll/head"), sensor);
		Assert.Equal(ammo - 1, Get<int>(field, "m_ammo"));            // one charge at a time

		// The field's time is waited in two halves so the body can be moved between them.
		Host.Run(field.m_maxActiveTime / 2f);
		ragdoll.mainBody.transform.position += new Vector3(0f, 0.5f, 0f);   // floating, so the round goes on
		Host.Run(field.m_maxActiveTime / 2f + 0.1f);
		// The round is still in play, so the restore comes from the field's time running out, not
		// from a round end.
		Assert.Equal("play", Game.state);
		Assert.False(ragdoll.GetInZeroG());
		Assert.All(ragdoll.GetPartsOfRagdoll(), p => Assert.Equal(1f, p.rigidbody.gravityScale));
		Assert.False(field.transform.Find("gravity_move").GetComponent<Animator>().GetBool("activated"));
	}

	[Fact]
	public void ZeroGravityFloatsAFlyingGrenadeAndGivesItsWeightBackAfter()
	{
		Game game = StartWithFullVersion(GRANATOMET, ZERO_GRAVITY);
		Granatomet launcher = Put(GRANATOMET, 0, 4, GridElement.LEFT).GetComponent<Granatomet>();
		ZeroGravity field = Put(ZERO_GRAVITY, 7, 0, GridElement.FLOOR).GetComponent<ZeroGravity>();
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		Part(game, RagdollPart.T_HEAD).transform.position = new Vector3(-3f, 0.5f, 0f);
		RunUntil(() => Named("grenade") != null, launcher.m_attackDelay + 0.2f);
		Rigidbody2D grenade = Named("grenade").GetComponent<Rigidbody2D>();
		Host.Step();
		// The flying grenade has a gravity scale of 1 before the field is on.
		Assert.Equal(1f, grenade.gravityScale);

		Host.Trigger(Part(game, RagdollPart.T_LEG_L_1).gameObject, field.transform.Find("sensor").gameObject);
		// The leg's contact turns the field on, and the grenade's gravity goes to 0 at once.
		Assert.Equal(0f, grenade.gravityScale);
		Host.Run(field.m_maxActiveTime / 2f);
		ragdoll.mainBody.transform.position += new Vector3(0f, 0.5f, 0f);   // floating, so the round goes on
		Host.Run(field.m_maxActiveTime / 2f + 0.1f);
		Assert.Equal("play", Game.state);
		Assert.False(ragdoll.GetInZeroG());
		// When the field's time is up the grenade gets its gravity back while the round goes on.
		Assert.Equal(1f, grenade.gravityScale);
	}

	// ----- helpers -----

	/// <summary>The body over the stake starts a thrust that reaches it a frame later and pins it; the clip ends.</summary>
	static void Thrust(Stake stake, RagdollPart body)
	{
		// This is the same spot as the first thrust, 0.3 right of the stake, so the sensor contact
		// centres the body.
		body.transform.position = new Vector3(0.3f, -3f, 0f);
		Host.Step();
		Transform anim = stake.transform.Find("stake 1/animation");
		Host.Trigger(body.gameObject, stake.transform.Find("sensor").gameObject);
		// A frame separates the start of the thrust from its reaching the body.
		Host.Step();
		Host.Trigger(body.gameObject, anim.Find("fix_sensor").gameObject);
		Host.Run(0.1f);
		anim.GetComponent<AttackEnded>().AttackEnd();
	}

	/// <summary>A leg hangs in the pool's water; its first fish swims to it and holds on.</summary>
	static Fish Latch(WaterPool pool, RagdollPart leg)
	{
		// The leg is moved to (0.5, -3.8) and given its contact with the pool placed at cell 7.
		leg.transform.position = new Vector3(0.5f, -3.8f, 0f);
		Host.Trigger(pool.gameObject, leg.gameObject);
		Fish fish = pool.transform.Find("fish_0").GetComponent<Fish>();
		// The test waits up to 3 s for fish_0 to come within 0.3 units of the leg, then gives the
		// fish its contact with the leg.
		RunUntil(() => Vector2.Distance(fish.transform.position, leg.transform.position) < 0.3f, 3f);
		Host.Trigger(fish.gameObject, leg.gameObject);
		return fish;
	}

	/// <summary>
	/// FirstOrDefault returns null when nothing has the name, which the RunUntil calls above wait
	/// on.
	/// </summary>
	static GameObject Named(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }

	/// <summary>What a blast deals in all: each living part within the radius takes the damage less
	/// its share of the radius it stands off the centre.</summary>
	static float Blast(Game game, Vector3 centre, float radius, float damage)
	{
		// Example: with radius 2 and damage 100, a part 0.5 away adds 100 × (1 − 0.25) = 75, a
		// part at 2 adds 0, and a part at 2.5 is left out.
		return game.GetRagdoll().GetPartsOfRagdoll()
			.Select(p => Vector2.Distance(p.transform.position, centre))
			.Where(d => d <= radius)
			.Sum(d => damage * (1f - d / radius));
	}

	/// <summary>Whether a wall collider lies right below the point.</summary>
	static bool FloorBelow(Vector3 point)
	{
		// Casts one unit down from the point; any hit on the object named walls counts as floor.
		return Physics2D.RaycastAll(point, Vector2.down, 1f).Any(h => h.collider.gameObject.name == "walls");
	}
}
