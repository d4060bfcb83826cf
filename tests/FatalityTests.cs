using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// A kill in a round plays the killing weapon's finishing scene (FatalityManager and the scene
/// scripts, on the templates of example/Fatalities.cs) and the round ends when the ragdoll lies
/// still. Animation events are called as the scenes' clips would; the body is moved as the physics
/// would move it through a scene.
/// </summary>
public class FatalityTests : HostTest
{
	/// <summary>Runs the loop while the body keeps moving a little, as the physics moves it through a
	/// scene (the round ends once it has lain still for 2 s).</summary>
	static void Moving(float seconds)
	{
		// Sixty steps make a second. Every 20 steps the body shifts by 0.15 in alternating
		// directions, so it never lies still for 2 s; for example, one second shifts it +, -, +.
		for (int i = 0; i < seconds * 60f; i++)
		{
			if (i % 20 == 0) Game.instance.GetRagdoll().mainBody.transform.position += new Vector3(i % 40 == 0 ? 0.15f : -0.15f, 0f, 0f);
			Host.Step();
		}
	}

	/// <summary>Ends the round of a finished scene (the ragdoll lies still) and hangs the next ragdoll.</summary>
	static void NextRound()
	{
		// 2 s of stillness plus margin ends the round.
		Host.Run(2.1f);
		Assert.Equal("build", Game.state);
		Host.Step();
		Game.instance.StartRound();
	}

	/// <summary>Puts a weapon on cell (x, y) from the palette as the player does, buying the full
	/// version first for one of its weapons.</summary>
	static GameObject Place(int id, int x, int y, int placement)
	{
		PlacementGrid grid = Game.instance.placementGrid;
		// A locked weapon needs the full version first, so a paid purchase is made before it is
		// opened.
		if (LockWeaponForMobile.IsWeaponInLockList(grid.m_weaponPrefabs[id]))
		{
			Store.PayNextPurchase();
			IAPManager.StartPurchase();
		}
		Game.instance.guiManager.GetBuildingGUI().OpenWeapon(id, false);
		// Exactly the weapon's cost is added, so the placement never fails for lack of money.
		PlayerMoney.IncDollars(grid.GetCost(id));
		return Put(id, x, y, placement).gameObject;
	}

	static GameObject Scene(string name) { return Program.Obj("FatalityManager/" + name + "(Clone)"); }
	static GameObject Spawned(string name) { return Host.Objects.FirstOrDefault(g => g.name == name + "(Clone)"); }
	/// <summary>
	/// Counts only the active stains in the pool.
	/// </summary>
	static int Blood() { return Program.Obj("DecalManager/blood_holder").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }
	/// <summary>
	/// The torso counts as torn only when both the middle and lowest parts have their hinges off.
	/// </summary>
	static bool Torn(Ragdoll r) { return !r.GetPartByType(RagdollPart.T_BODY_1).GetComponent<HingeJoint2D>().enabled && !r.GetPartByType(RagdollPart.T_BODY_2).GetComponent<HingeJoint2D>().enabled; }
	/// <summary>
	/// The private m_state field is read by reflection.
	/// </summary>
	static int WeaponState(GameObject w) { return (int)typeof(BaseWeapon).GetField("m_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w.GetComponent<BaseWeapon>()); }
	static bool Ignored(string a, string b) { return Physics2D.GetIgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b)); }

	[Fact]
	public void KillInRoundPlaysSceneUntilRagdollLiesStillThenBuildsWithViewAndLayersBackAndSandboxOpen()
	{
		Game game = StartGame();
		GameObject mine = Place(0, 3, 0, GridElement.FLOOR);
		game.StartRound();
		Camera cam = Program.Obj("Main Camera").GetComponent<Camera>();
		Vector3 view = cam.transform.position;
		float size = cam.orthographicSize;
		// Before the kill, the mine is attacking.
		Assert.Equal(State.ATTACK, WeaponState(mine));

		Kill((int)FatalityType.FATALITY_MINE, mine);
		Assert.Equal("fatality", Game.state);
		GameObject scene = Scene("minality");
		Assert.Equal(LayerMask.NameToLayer("fatality"), scene.layer);
		// Back in building mode (its selection collider on), then waiting.
		Assert.True(mine.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(State.IDLE, WeaponState(mine));
		// Closer on the ragdoll (body0 at y 2), inside the room's view; the clear camera drew once.
		Assert.Equal(size * 0.8f, cam.orthographicSize, 3);
		// For example, size 5 becomes 4 and the camera stands at y 1.
		Assert.Equal(new Vector3(0f, size * 0.2f, view.z), cam.transform.position);
		Assert.Equal(1, Program.Obj("ClearScreen/ClearCamera").GetComponent<Camera>().renderCount);
		Assert.True(Ignored("ragdoll", "weapon") && Ignored("ragdoll", "bullet") && Ignored("fatality", "weapon"));
		Assert.False(GameSave.IsSandboxOpened());

		// At 1.9 s the scene still runs; by 2.1 s the 2 s of stillness has passed.
		Host.Run(1.9f);
		Assert.Equal("fatality", Game.state);
		Host.Run(0.2f);
		Assert.Equal("build", Game.state);
		Assert.True(scene == null);
		Assert.Equal(size, cam.orthographicSize);
		Assert.Equal(view, cam.transform.position);
		Assert.False(Ignored("ragdoll", "weapon") || Ignored("ragdoll", "bullet"));
		Assert.True(GameSave.IsSandboxOpened());
		// -1 means no scene is playing.
		Assert.Equal(-1, FatalityManager.currentFatality);
	}

	[Fact]
	public void FireRisesUnderRagdollHooksTorsoKeepsItBurningAndBrakesToAStop()
	{
		StartGame().StartRound();
		// The torso is falling as the fire kills it.
		for (int t = RagdollPart.T_BODY_0; t <= RagdollPart.T_BODY_2; t++) Game.instance.GetRagdoll().GetPartByType(t).rigidbody.velocity = new Vector2(0f, -2f);
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_FIRE);
		GameObject fire = Scene("fireality");
		Scene("fireality_word");
		// The fire rises from y -4.3 under the ragdoll's x.
		Assert.Equal(new Vector3(ragdoll.GetPos().x, -4.3f, 0f), fire.transform.position);
		Assert.Equal(RigidbodyConstraints2D.FreezePosition, ragdoll.mainBody.rigidbody.constraints);
		Rigidbody2D collider = fire.transform.Find("collider").GetComponent<Rigidbody2D>();
		Assert.True(collider.velocity.y > 0f);
		for (int t = RagdollPart.T_BODY_0; t <= RagdollPart.T_BODY_2; t++)
		{
			Assert.True(ragdoll.GetPartByType(t).IsInBurn());
			Assert.Equal(20f, ragdoll.GetPartByType(t).rigidbody.drag);
			Assert.Equal(Vector2.zero, ragdoll.GetPartByType(t).rigidbody.velocity);
		}

		RagdollPart body1 = ragdoll.GetPartByType(RagdollPart.T_BODY_1);
		// The rising collider hooks the middle torso part. The main body is freed so the hooked
		// torso can be carried.
		Host.Collide(collider.gameObject, body1.gameObject);
		Assert.Same(body1.rigidbody, collider.GetComponent<HingeJoint2D>().connectedBody);
		Assert.Equal(RigidbodyConstraints2D.FreezeRotation, body1.rigidbody.constraints);
		Assert.Equal(RigidbodyConstraints2D.None, ragdoll.mainBody.rigidbody.constraints);

		// The clip's animation event is called by hand.
		fire.transform.Find("fireality animation").GetComponent<FirealityAnim>().SlowNow();
		Moving(1f);
		// After a second of braking, the collider's drag is near 300.
		Assert.InRange(collider.drag, 290f, 310f);
		Assert.False(collider.isKinematic);
		Moving(4.1f);
		Assert.True(collider.isKinematic);
	}

	[Fact]
	public void KillInTheDeathRayLeavesNoPartPinnedThroughTheScene()
	{
		Game game = StartGame();
		GameObject ray = Place(25, 0, 4, GridElement.LEFT);
		game.StartRound();
		Ragdoll ragdoll = game.GetRagdoll();
		// The head is put in the ray's path so the ragdoll enters it within a second.
		ragdoll.GetPartByType(RagdollPart.T_HEAD).transform.position = new Vector3(-4f, 0f, 0f);
		RunUntil(() => ragdoll.isInDeathRay, 1f);
		Assert.Equal(RigidbodyConstraints2D.FreezePosition, ragdoll.mainBody.rigidbody.constraints);

		// The ray's id (25) plays the minigun's scene, which pins no part.
		Kill((int)WEAPON.FREEZ_RAY, ray);
		Scene("minigunality");
		foreach (int t in Limbs.Concat(new[] { RagdollPart.T_BODY_0, RagdollPart.T_BODY_1, RagdollPart.T_BODY_2 }))
			Assert.Equal(RigidbodyConstraints2D.None, ragdoll.GetPartByType(t).rigidbody.constraints);
	}

	[Fact]
	public void FreezeBarrelRisesSlowlyToTorsoClosesFreezesAndFrostsTheScreen()
	{
		Game game = StartGame();
		game.StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_MECH_SHOCK);
		GameObject barrel = Scene("frozenality");
		// Time runs at 0.4 while the barrel rises and at full speed once it closes.
		Assert.Equal(0.4f, game.m_timeSpeed);
		Assert.True(barrel.transform.position.y < -5f);

		Host.Run(0.7f);
		Animator anim = barrel.transform.Find("frozenality_barrel").GetComponent<Animator>();
		Assert.True(anim.GetTrigger("close"));
		Assert.Equal(1f, game.m_timeSpeed);
		foreach (int t in new[] { RagdollPartType.RAGDOLL_LEFT_FOOT, RagdollPartType.RAGDOLL_LEFT_HAND_DOWN, RagdollPartType.RAGDOLL_RIGHT_HAND_DOWN })
			Assert.Same(barrel, ragdoll.GetPartByType(t).transform.parent.gameObject);

		Moving(1.1f);
		Assert.True(anim.GetTrigger("freeze"));
		Moving(1f);
		// The title is made at (0, 2.4).
		Assert.Equal(new Vector3(0f, 2.4f, 0f), Spawned("frozenality_text").transform.position);
		SpriteRenderer frost = barrel.transform.Find("frost").GetComponent<SpriteRenderer>();
		Moving(1.1f);
		Assert.Equal(Vector3.zero, frost.transform.position);
		Moving(1.7f);
		Assert.True(frost.color.a >= 1f);
	}

	[Fact]
	public void FishEatsTheTorsoInTenBurstsThenHidesItAndShowsTheBones()
	{
		Game game = StartGame();
		GameObject pool = Place(21, 7, 0, GridElement.FLOOR);
		game.StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_FISHALITY, pool);
		GameObject fish = Scene("fishality");
		// The pool on the floor (below -1.2) leaves the word where it was made.
		Assert.Equal(Vector3.zero, Scene("fishality_word").transform.position);
		Assert.Equal(ragdoll.GetPos(), fish.transform.position);
		Assert.Equal(LayerMask.NameToLayer("fatality"), pool.layer);
		Assert.Equal(RigidbodyConstraints2D.FreezePosition, ragdoll.mainBody.rigidbody.constraints);

		// At 0.4 s the torso is still shown; by 0.6 s it is hidden.
		Host.Run(0.4f);
		Assert.True(ragdoll.mainBody.gameObject.activeSelf);
		Host.Run(0.2f);
		// Each burst leaves one stain where the scene is and ten around the body.
		Assert.Equal(110, Blood());
		Assert.False(ragdoll.mainBody.gameObject.activeSelf);
		Assert.False(ragdoll.GetPartByType(RagdollPart.T_BODY_2).gameObject.activeSelf);

		ParticleSystem bones = fish.transform.Find("fish_pooping").GetComponent<ParticleSystem>();
		Assert.False(bones.gameObject.activeSelf);
		Moving(1f);
		Assert.True(bones.isPlaying);
		Moving(2f);
		// The bones play for a while, then stop.
		Assert.True(bones.isStopped);
	}

	[Fact]
	public void PoisonHookCarriesTorsoOverTheBarrelDropsItAndTheAcidDissolvesIt()
	{
		StartGame().StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_POISONALITY);
		GameObject scene = Scene("poisonality");
		Transform hook = scene.transform.Find("KRUK_POISONALITY");
		Transform barrel = scene.transform.Find("barrel_poisonality");
		HingeJoint2D joint = hook.Find("GameObject").GetComponent<HingeJoint2D>();
		RagdollPart body = ragdoll.mainBody;
		// The body hangs in the middle, so the barrel stands 3 further right.
		Assert.Equal(8f, barrel.position.x, 3);
		Assert.False(hook.gameObject.activeSelf);

		// By 0.6 s the hook is shown above the body.
		Moving(0.6f);
		Assert.True(hook.gameObject.activeSelf);
		Assert.InRange(hook.position.y, 5f, 7f);
		Moving(0.7f);
		Assert.True(hook.GetComponent<Animator>().GetTrigger("grab"));
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.rigidbody.constraints);
		Moving(1.1f);
		Assert.Same(body.rigidbody, joint.connectedBody);
		Moving(1.5f);
		Assert.True(hook.GetComponent<Animator>().GetTrigger("drop"));
		Assert.Null(joint.connectedBody);
		Assert.InRange(body.transform.position.x, 7.8f, 8.2f);
		// Only x is frozen, so the body falls straight into the barrel.
		Assert.Equal(RigidbodyConstraints2D.FreezePositionX, body.rigidbody.constraints);

		// Entering the scene's trigger stands for the body reaching the acid.
		Host.Trigger(scene, body.gameObject);
		Assert.True(ragdoll.isInAcidInFatality);
		Assert.True(barrel.Find("particle").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(barrel.GetComponent<Animator>().GetTrigger("inPoison"));
		// Negative gravity makes the body float up in the acid.
		Assert.Equal(-1f, body.rigidbody.gravityScale);
		Assert.NotNull(Spawned("poisonality_text"));
		Moving(1.1f);
		Assert.Same(SkinManager.instance.skin.GetAcidSprite(RagdollPart.T_BODY_1, 0), ragdoll.GetPartByType(RagdollPart.T_BODY_1).GetComponent<SpriteRenderer>().sprite);
		Moving(2f);
		// Two more seconds of acid move the torso from sprite stage 0 to stage 2.
		Assert.Same(SkinManager.instance.skin.GetAcidSprite(RagdollPart.T_BODY_1, 2), ragdoll.GetPartByType(RagdollPart.T_BODY_1).GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void RocketsRiseFromTheHolesAndTearTheTorsoOnceMoreThanHalfHaveBlownUp()
	{
		StartGame().StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_ROCKETALITY);
		GameObject scene = Scene("rocketality");
		// Five holes are shown, so five rockets rise.
		Assert.Equal(5, scene.transform.Cast<Transform>().Count(h => h.gameObject.activeSelf));
		Host.Run(1.1f);
		GameObject[] rockets = Host.Objects.Where(g => g.name == "rocketBullet(Clone)").ToArray();
		Assert.Equal(5, rockets.Length);
		Assert.True(rockets.All(r => r.GetComponent<RocketBullet>().isInFatality));
		Assert.True(scene.transform.GetChild(0).Find("rocketality_hole_animation").GetComponent<Animator>().GetTrigger("hide"));

		GameObject body1 = ragdoll.GetPartByType(RagdollPart.T_BODY_1).gameObject;
		// Two of five blasts are not more than half, so the torso holds.
		Host.Collide(rockets[0], body1);
		Host.Collide(rockets[1], body1);
		Host.Step();
		Assert.False(Torn(ragdoll));
		// The third blast is more than half of five. The tear shows two steps later.
		Host.Collide(rockets[2], body1);
		Host.Step();
		Host.Step();
		Assert.True(Torn(ragdoll));
		Assert.NotNull(Spawned("rocketality_text"));
	}

	[Fact]
	public void SawBleedsTheTorsoEveryFrameFromItsAnimationEventAndTheBloodGoesWithTheScene()
	{
		StartGame().StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_SAWALITY);
		GameObject saw = Scene("sawality");
		Assert.Equal(ragdoll.GetPos(), saw.transform.position);
		// The ragdoll hangs high (body0 at y 2), so the title goes 3 below it.
		Assert.Equal(new Vector3(0f, -1f, 0f), Spawned("sawality_text").transform.position);
		// No blood flows before the saw clip's event.
		Host.Run(0.5f);
		Assert.Equal(0, Blood());

		saw.transform.Find("saw").GetComponent<Sawality_animation>().StartSpawnBlood();
		Host.Run(0.5f);
		// About one stain a frame: 0.5 s at 60 steps is 30.
		Assert.InRange(Blood(), 25, 31);
		Assert.NotEqual(Vector2.zero, ragdoll.GetPartByType(RagdollPart.T_BODY_1).rigidbody.velocity);
		// The stains go with the scene at the round's end.
		Host.Run(1.1f);
		Assert.Equal("build", Game.state);
		Assert.Equal(0, Blood());
	}

	[Fact]
	public void BulletsShakeAndBleedTheTorsoForTwoSecondsFromTheGunsAnimationEvent()
	{
		Game game = StartGame();
		GameObject minigun = Place(5, 0, 4, GridElement.LEFT);
		game.StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_BULLETALITY, minigun);
		GameObject scene = Scene("bulletality");
		// The killing minigun is not sent back to building mode, only made to wait.
		Assert.False(minigun.GetComponent<BoxCollider2D>().enabled);
		Assert.Equal(State.IDLE, WeaponState(minigun));
		Scene("bulletality_word");
		Assert.Equal(ragdoll.GetPos(), scene.transform.position);
		Assert.Equal(RigidbodyConstraints2D.FreezePosition, ragdoll.mainBody.rigidbody.constraints);

		// The guns' clip event is called by hand to start the firing.
		scene.transform.Find("guns").GetComponent<Buletality_main_anim>().StartAttack();
		Moving(1f);
		// About 20 stains a second: about 20 after 1 s, and still about 40 after 2.5 s because the
		// bleeding stops at 2 s.
		Assert.InRange(Blood(), 19, 20);
		Assert.NotEqual(Vector2.zero, ragdoll.GetPartByType(RagdollPart.T_BODY_2).rigidbody.velocity);
		Moving(1.5f);
		Assert.InRange(Blood(), 39, 40);
	}

	[Fact]
	public void CrossbowBoltsFlyAtTheTorsoPinTheFirstPartTheyHitAndStickInWalls()
	{
		StartGame().StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_CROSSBOWALITY);
		GameObject scene = Scene("Crossbowality");
		GameObject bolt = scene.transform.Find("bolt_1").gameObject;
		Host.Run(0.6f);
		// The bolt flies at speed 15 straight at the ragdoll's position.
		Vector2 toBody = ((Vector2)(ragdoll.GetPos() - bolt.transform.position)).normalized * 15f;
		Assert.Equal(toBody.x, bolt.GetComponent<Rigidbody2D>().velocity.x, 3);
		Assert.Equal(toBody.y, bolt.GetComponent<Rigidbody2D>().velocity.y, 3);

		Host.Trigger(bolt, ragdoll.mainBody.gameObject);
		HingeJoint2D joint = bolt.GetComponent<HingeJoint2D>();
		Assert.True(joint.enabled);
		Assert.Same(ragdoll.mainBody.rigidbody, joint.connectedBody);
		// A second part hit does not move the pin; the first part stays pinned.
		Host.Trigger(bolt, ragdoll.GetPartByType(RagdollPart.T_HEAD).gameObject);
		Assert.Same(ragdoll.mainBody.rigidbody, joint.connectedBody);
		Assert.True(Blood() > 0);

		// A wall hit stops the bolt and makes it kinematic.
		Host.Trigger(bolt, Program.Obj("walls"));
		Host.Run(0.1f);
		Assert.True(bolt.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal(Vector2.zero, bolt.GetComponent<Rigidbody2D>().velocity);
		Host.Run(1f);
		Assert.NotNull(Spawned("crossbowality_text"));
	}

	[Fact]
	public void PlasmaSpinsTheMiddleOfTheTorsoForTwoSecondsThenBlowsItApart()
	{
		Game game = StartGame();
		GameObject gun = Place(6, 0, 4, GridElement.LEFT);
		game.StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_PLASMALITY, gun);
		GameObject scene = Scene("plasmality");
		Rigidbody2D body1 = ragdoll.GetPartByType(RagdollPart.T_BODY_1).rigidbody;
		Assert.Equal((Vector3)body1.position, scene.transform.position);
		Assert.True(body1.isKinematic);
		// The middle torso part spins at between 2000 and 3000.
		Assert.InRange(body1.angularVelocity, 2000f, 3000f);
		Assert.Equal(LayerMask.NameToLayer("fatality"), gun.layer);

		// It tears at 2 s and is thrown up and to the right.
		Moving(1.9f);
		Assert.False(Torn(ragdoll));
		Moving(0.2f);
		Assert.True(Torn(ragdoll));
		Assert.False(body1.isKinematic);
		Assert.True(body1.velocity.x > 0f && body1.velocity.y > 0f);
		Assert.NotNull(Spawned("plasmality_text"));
	}

	[Fact]
	public void GravitySqueezesTheTorsoThenBurstsItAwayFromTheGun()
	{
		Game game = StartGame();
		GameObject gun = Place(7, 0, 4, GridElement.LEFT);
		game.StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_GRAVITANILITY, gun);
		GameObject scene = Scene("gravitality");
		Rigidbody2D body2 = ragdoll.GetPartByType(RagdollPart.T_BODY_2).rigidbody;
		Assert.Equal(ragdoll.GetPos(), scene.transform.position);
		Assert.True(body2.isKinematic);
		float gap = Vector2.Distance(body2.position, scene.transform.position);

		Host.Run(1f);
		// After a second, the lowest part is pulled to between 20% and 70% of its first distance.
		Assert.InRange(Vector2.Distance(body2.position, scene.transform.position), gap * 0.2f, gap * 0.7f);
		Assert.False(Torn(ragdoll));
		Host.Run(0.6f);
		Assert.True(Torn(ragdoll));
		for (int t = RagdollPart.T_BODY_0; t <= RagdollPart.T_BODY_2; t++)
		{
			Assert.False(ragdoll.GetPartByType(t).rigidbody.isKinematic);
			// The burst throws every torso part to +x, away from the gun on the left wall.
			Assert.True(ragdoll.GetPartByType(t).rigidbody.velocity.x > 0f);
		}
		Moving(1.1f);
		Assert.NotNull(Spawned("gravitality_text"));
	}

	[Fact]
	public void WallPressComesOutWhereTheRagdollCrashedAndCrushesTheTorso()
	{
		StartGame().StartRound();
		// The press comes out where the fake wall stands at the kill.
		WallManager.fakeWall.transform.position = new Vector3(8.5f, 2f, 0f);
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_WALL, WallManager.fakeWall);
		Transform press = Scene("wallality").transform;
		Assert.Equal(new Vector3(8.5f, 2f, 0f), press.position);
		Assert.Equal(180f, press.eulerAngles.z, 3);

		Moving(1.5f);
		// After 1.5 s the press has moved in to x 4–5.
		Assert.InRange(press.position.x, 4f, 5f);
		Assert.False(Torn(ragdoll));
		Moving(1.2f);
		Assert.True(Torn(ragdoll));
		Assert.True(Blood() >= 3);
		Moving(1.1f);
		Assert.NotNull(Spawned("wallality_text"));
	}

	[Fact]
	public void MonsterCarComesWhenTheTorsoLandsAndThrowsItsThreePartsApart()
	{
		StartGame().StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_MONSTRALITY);
		GameObject scene = Scene("monstrality");
		Transform bear = scene.transform.Find("bear_animation");
		Assert.False(bear.gameObject.activeSelf);
		RagdollPart body0 = ragdoll.mainBody;

		// The middle torso part touching the floor sensor starts the car. The scene moves under
		// the body at y -0.65.
		Host.Trigger(scene.transform.Find("sensor_floor").gameObject, ragdoll.GetPartByType(RagdollPart.T_BODY_1).gameObject);
		Assert.Equal(new Vector3(body0.GetPosition().x, -0.65f, 0f), scene.transform.position);
		Assert.Equal(RigidbodyConstraints2D.FreezePositionX, body0.rigidbody.constraints);
		Host.Run(0.2f);
		Assert.True(bear.gameObject.activeSelf);
		Host.Run(1f);
		Assert.True(Torn(ragdoll));
		Assert.Equal(RigidbodyConstraints2D.None, body0.rigidbody.constraints);
		Assert.True(body0.rigidbody.velocity.x < 0f);
		Assert.True(ragdoll.GetPartByType(RagdollPart.T_BODY_1).rigidbody.velocity.y > 0f);
		Assert.True(ragdoll.GetPartByType(RagdollPart.T_BODY_2).rigidbody.velocity.x > 0f);
		Assert.NotNull(Spawned("monstrality_blood"));

		MonstralityTrigers car = bear.GetComponent<MonstralityTrigers>();
		car.CarOnFireNow();
		Assert.True(bear.Find("car/fire").GetComponent<ParticleSystem>().isPlaying && bear.Find("car/fire_2").GetComponent<ParticleSystem>().isPlaying);
		car.StopFire();
		Assert.True(bear.Find("car/fire_2").GetComponent<ParticleSystem>().isStopped);
		// The title comes between 4.2 s and 4.5 s after the fire.
		Moving(4.2f);
		Assert.Null(Spawned("monstrality_text"));
		Moving(0.3f);
		Assert.NotNull(Spawned("monstrality_text"));
	}

	[Fact]
	public void PortalSlowsTimeDropsTheFloorAndHidesThePortalsUntilTheSceneEnds()
	{
		Game game = StartGame();
		// On the walls, so the portals cut no gap in the floor.
		Place(8, 0, 4, GridElement.LEFT);
		Host.Step();
		Assert.True(game.placementGrid.Place(14, 4, GridElement.RIGHT));
		GameObject[] portals = Program.Obj("Managers").GetComponent<TeleportManager>().teleports;
		game.StartRound();
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_PORTALITY);
		GameObject scene = Scene("portality");
		// The floor is the walls' collider whose offset lies below -4.
		BoxCollider2D floor = Program.Obj("walls").GetComponents<BoxCollider2D>().First(c => c.offset.y < -4f);
		// Time runs at 0.2 while the portals are hidden.
		Assert.Equal(0.2f, game.m_timeSpeed);
		Assert.False(portals[0].activeSelf || portals[1].activeSelf);
		Assert.True(floor.enabled);

		Host.Run(1.1f);
		Assert.False(floor.enabled);
		Host.Run(1.5f);
		Assert.Equal(Vector3.zero, Spawned("portality_platform").transform.position);
		Rigidbody2D body1 = ragdoll.GetPartByType(RagdollPart.T_BODY_1).rigidbody;
		// The falling torso caught by the scene brings time back to full speed and is held still.
		body1.velocity = new Vector2(0f, -5f);
		Host.Trigger(scene, body1.gameObject);
		Assert.Equal(1f, game.m_timeSpeed);
		Assert.True(body1.isKinematic);
		Assert.Equal(Vector2.zero, body1.velocity);
		Host.Run(1f);
		Assert.Equal(new Vector3(0f, 2f, 0f), Spawned("portality_text").transform.position);

		// The round's end shows the portals again and restores the floor.
		Host.Run(1.1f);
		Assert.Equal("build", Game.state);
		Assert.True(portals[0].activeSelf && portals[1].activeSelf);
		Assert.True(floor.enabled);
	}

	[Fact]
	public void BladeHookAndShurikenScenesWearTheSkinsBloodAndBrokenBlade()
	{
		StartGame().StartRound();
		Skin skin = SkinManager.instance.skin;
		Kill((int)FatalityType.FATALITY_BLADALITY);
		Transform blade = Scene("bladality").transform;
		Assert.Same(skin.GetBladealityFloorBlood()[4], blade.Find("GameObject (6)").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(skin.GetBladealityBladeBlood()[1], blade.Find("blade_1 (2)/GameObject (1)").GetComponent<SpriteRenderer>().sprite);

		NextRound();
		Kill((int)FatalityType.FATALITY_HOOKALITY);
		Transform hook = Scene("hookality").transform.Find("hookality_blood_animation");
		// The clip steps the frame (named by its number, from 2) and the switcher recolours it.
		for (int frame = 0; frame < 4; frame++)
		{
			Host.Run(0.1f);
			Assert.Contains(hook.Find("hook_blood2").GetComponent<SpriteRenderer>().sprite, skin.GetMacealityBlood().GetRange(0, 4));
		}
		// hook_blood1 keeps the last but one blood sprite.
		Assert.Same(skin.GetMacealityBlood()[skin.GetMacealityBlood().Count - 2], hook.Find("hook_blood1").GetComponent<SpriteRenderer>().sprite);

		NextRound();
		Kill((int)FatalityType.FATALITY_SHURIKENALITY);
		Assert.Same(skin.GetBrokenBladeSprites()[3], Scene("shurikenality").transform.Find("brokenBlade3").GetComponent<SpriteRenderer>().sprite);
	}

	[Theory]
	[InlineData((int)FatalityType.FATALITY_BOMBALITY, "bombality")]
	[InlineData((int)FatalityType.FATALITY_GRENADALITY, "grenadality")]
	[InlineData((int)FatalityType.FATALITY_STAKALITY, "stakality")]
	[InlineData((int)FatalityType.FATALITY_MECH_LASER, "laserality")]
	[InlineData((int)FatalityType.FATALITY_MECH_SAW, "laserality")]
	[InlineData((int)FatalityType.FATALITY_SHOTGUNALITY, "shotgunality")]
	[InlineData((int)FatalityType.FATALITY_SPIKALITY, "spikality")]
	[InlineData((int)FatalityType.FATALITY_MINIGUN, "minigunality")]
	[InlineData((int)FatalityType.FATALITY_DISKALITY, "diskality")]
	[InlineData((int)FatalityType.FATALITY_BLACKHOLEALITY, "blackholeality", true)]
	[InlineData((int)FatalityType.FATALITY_LIGHTNALITY, "lightingality")]
	[InlineData((int)FatalityType.FATALITY_MECH_LIGHTING, "lightingality", true)]
	public void AnimationOnlySceneShowsForItsKillAndGoesWithTheRound(int type, string scene, bool byPlacedWeapon = false)
	{
		Game game = StartGame();
		// A kill by these weapons reads the weapon itself, whose id is the scene's type.
		GameObject weapon = byPlacedWeapon ? Place(type, 3, 0, GridElement.FLOOR) : null;
		game.StartRound();
		Kill(type, weapon);
		GameObject shown = Scene(scene);
		// Only this one scene is made.
		Assert.Equal(1, Program.Obj("FatalityManager").transform.childCount);
		Host.Run(2.1f);
		Assert.Equal("build", Game.state);
		Assert.True(shown == null);
	}

	[Fact]
	public void SpringThrowsTheTorsoOnceMoreAlongItsPushThenTearsItApart()
	{
		Game game = StartGame();
		GameObject spring = Place(1, 7, 0, GridElement.FLOOR);
		game.StartRound();
		Vector2 push = spring.GetComponent<Spring>().impulseDirection.normalized;
		Ragdoll ragdoll = Kill((int)FatalityType.FATALITY_SPRINGALITY, spring);
		Assert.Equal(ragdoll.GetPos(), Scene("springality").transform.position);
		Rigidbody2D body1 = ragdoll.GetPartByType(RagdollPart.T_BODY_1).rigidbody;
		Assert.Equal(Vector2.zero, body1.velocity);

		Host.Run(0.35f);
		// The impulse is twice the push's unit direction; for example, mass 2 gives speed 1 along
		// the push.
		Assert.Equal(push * 2f / body1.mass, body1.velocity);
		Assert.True(Blood() > 0);
		Assert.False(Torn(ragdoll));
		Host.Run(0.5f);
		Assert.True(Torn(ragdoll));
		// The tear changes the middle part's velocity.
		Assert.NotEqual(push * 2f / body1.mass, body1.velocity);
		Moving(1f);
		Assert.NotNull(Spawned("springality_text"));
	}
}
