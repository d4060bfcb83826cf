using UnityEngine;
using static Kit;

/// <summary>
/// The traps, explosives, portals and fields: each template holds the children and components its
/// script and the scripts it reaches look up, its projectiles and explosions as templates, its
/// values and its price. Children are laid out in the weapon's own space, whose x axis points into
/// the room. Placement masks (GridElement): 1 ceiling, 2 centre, 4 floor, 8 walls.
/// The axe, the saw and the disco ball are in Blades.cs. ThumbtackHolder has no
/// weapon id: the grid refuses every id WeaponsCounter gives no count (16, 20, 22, 35-38), and
/// each id it counts belongs to another weapon.
/// </summary>
public static partial class Weapons
{
	static partial void Traps(PlacementGrid grid)
	{
		// Spikes on the floor (level 2 adds the walls and the ceiling) pin and bleed what steps on them.
		Template(grid, "spike", 26, 4, 150, w =>
		{
			GameObject ship = Path(w, "ship_1 (1)/ship");
			ship.AddComponent<SpriteRenderer>();
			ship.AddComponent<Animator>();
			GameObject spikes = Obj("spikes", ship);
			for (int i = 0; i < 3; i++)
			{
				GameObject spike = Obj("spike_" + i, spikes, typeof(SpriteRenderer));
				spike.transform.localPosition = new Vector3(0.2f, 0.3f - 0.3f * i, 0f);
				foreach (string blood in new[] { "blood0", "blood1", "blood2" }) Obj(blood, spike, typeof(SpriteRenderer));
			}
			SimpleProgressor(w);
			Sensor(w, "sensor", new Vector2(0.35f, 0f), new Vector2(0.7f, 1f), typeof(SpikeSensor));
			Spikes trap = w.AddComponent<Spikes>();
			trap.m_baseDamage = 8f;
			trap.m_baseAmmo = 10;
			trap.m_attackDelay = 0.5f;
		});

		// A stake on the floor thrusts up through the ragdoll's body and holds it until a part
		// touches its base.
		Template(grid, "stake", 17, 4, 250, w =>
		{
			GameObject anim = Path(w, "stake 1/animation");
			anim.AddComponent<Animator>();
			anim.AddComponent<AttackEnded>();
			GameObject stake = Obj("stake", anim, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(FixedJoint2D));
			stake.GetComponent<Rigidbody2D>().isKinematic = true;
			stake.GetComponent<FixedJoint2D>().enabled = false;
			Obj("stake_blood", stake, typeof(Animator), typeof(SpriteRenderer));
			// Three levels below the Stake (StakeFixSensor): the thrust's reach pins the part in it.
			Sensor(anim, "fix_sensor", new Vector2(1.5f, 0f), new Vector2(3f, 0.3f), typeof(StakeFixSensor));
			CircleProgressor(w);
			Sensor(w, "sensor", new Vector2(1.5f, 0f), new Vector2(3f, 0.5f), typeof(StakeSensor));
			Sensor(w, "sensorDeleteJoints", new Vector2(0.2f, 0f), new Vector2(0.4f, 1f), typeof(StakeSensor));
			Stake trap = w.AddComponent<Stake>();
			trap.m_baseDamage = 40f;
			trap.m_baseAmmo = 4;
			trap.m_attackDelay = 1f;
		});

		// Springs on the floor (level 3 adds the walls and the ceiling) throw the part that lands on
		// them: straight out, or to the left or right of it.
		SpringTemplate(grid, "spring", 1, Spring.SpringType.UP);
		SpringTemplate(grid, "spring_l", 2, Spring.SpringType.LEFT);
		SpringTemplate(grid, "spring_r", 3, Spring.SpringType.RIGHT);

		// A hook on a chain from the ceiling catches the parts that swing into it and tears at the
		// last one; level 2 shows three more spikes.
		Template(grid, "hook", 12, 1, 300, w =>
		{
			Radius(w, 2.2f, 0f);
			GameObject chain = Obj("chain", w);
			for (int i = 0; i < 5; i++)
			{
				GameObject link = Obj("link_" + i, chain, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(HingeJoint2D));
				link.transform.localPosition = new Vector3(0.2f + 0.4f * i, 0f, 0f);
				link.GetComponent<Rigidbody2D>().isKinematic = true;
				link.GetComponent<HingeJoint2D>().enabled = false;
			}
			GameObject hook = Obj("hook", w, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(HingeJoint2D));
			hook.transform.localPosition = new Vector3(2.2f, 0f, 0f);
			hook.GetComponent<Rigidbody2D>().isKinematic = true;
			hook.GetComponent<HingeJoint2D>().enabled = false;
			// The first spike always stays on the hook; the other three only show from level 2.
			for (int i = 0; i < 4; i++)
			{
				GameObject spike = Obj("patr_kruk1_" + i, hook, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolygonCollider2D));
				spike.transform.localPosition = new Vector3(0.2f, 0.1f * i - 0.15f, 0f);
				spike.GetComponent<Rigidbody2D>().isKinematic = true;
				spike.GetComponent<PolygonCollider2D>().isTrigger = true;
				spike.SetActive(i == 0);
			}
			CircleProgressor(hook);
			Sensor(w, "sensor", new Vector2(2.3f, 0f), new Vector2(0.6f, 0.6f), typeof(HookSensor));
			Hook weapon = w.AddComponent<Hook>();
			Fields.Set(weapon, "m_chainSprite", Scenes.Blank("chain"));
			weapon.m_baseDamage = 6f;
			weapon.m_baseAmmo = 5;
			weapon.m_attackDelay = 0.5f;
		});

		// From a wall it grips the ragdoll's body, takes its weight away and shakes all its parts.
		Template(grid, "gravity_gun", 7, 8, 600, w =>
		{
			Radius(w, 0.4f, 0f);
			GameObject anim = Obj("gravity_gun_animation", w, typeof(SpriteRenderer), typeof(Animator));
			SimpleProgressor(anim);
			Obj("ray", anim, typeof(MeshFilter), typeof(MeshRenderer)).SetActive(false);
			GameObject wave = Path(anim, "gravity_wave_new/gravity_wav_animation");
			wave.AddComponent<Animator>();
			foreach (string name in new[] { "gravity_wav", "gravity_wav (1)", "gravity_wav (2)", "gravity_wav (3)" })
			{
				GameObject ring = Obj(name, wave, typeof(SpriteRenderer));
				ring.transform.localPosition = new Vector3(0.5f, 0f, 0f);
				Scenes.Particles(Obj("top", ring));
				Scenes.Particles(Obj("bot", ring));
			}
			GravityGun gun = w.AddComponent<GravityGun>();
			gun.m_baseDamage = 5f;
			gun.m_baseAttackRadius = 6f;
			gun.m_baseAmmo = 10;
			gun.m_attackDelay = 0.5f;
			gun.m_allPartsDamage = 1f;
		});

		// A field in front of it: a part that enters takes the weight off the whole ragdoll for a
		// while (Game.ZeroG), once per charge.
		Template(grid, "zero_gravity", 29, 13, 500, w =>
		{
			Radius(w, 1f, 0f);
			Obj("gravity_move", w, typeof(SpriteRenderer), typeof(Animator));
			Sensor(w, "sensor", new Vector2(1f, 0f), new Vector2(2f, 1f), typeof(ZeroGSensor));
			CircleProgressor(w);
			ZeroGravity field = w.AddComponent<ZeroGravity>();
			field.m_baseDamage = 2f;
			field.m_baseAmmo = 3;
			field.m_maxActiveTime = 3f;
		});

		// A portal, two cells wide along its wall; the TeleportManager makes the pair from this
		// template ("teleport1" for the first, "teleport2" for the second) and moves what enters one
		// out of the other. Level 2 exits throw a cube that blows up on the ragdoll.
		GameObject portal = Template(grid, "teleport", 8, 13, 400, w =>
		{
			Radius(w, 1f, -1f);
			foreach (string look in new[] { "teleport1", "teleport2" })
			{
				GameObject t = Obj(look, w);
				Obj("portal_animation_holder", t, typeof(SpriteRenderer), typeof(Animator));
				Obj("Camera", t, typeof(Camera));
				Obj("frontPart", t, typeof(MeshFilter), typeof(MeshRenderer), typeof(TeleportFronPart));
				t.SetActive(look == "teleport1");
			}
			Obj("anchor", w).transform.localPosition = new Vector3(1f, -1f, 0f);
			GameObject walls = Obj("teleportWalls", w);
			Sensor(walls, "sensor", new Vector2(0.25f, -1f), new Vector2(0.5f, 2f), typeof(TeleportSensor));
			Sensor(walls, "bulletSensor", new Vector2(0.2f, -1f), new Vector2(0.4f, 2f), typeof(TeleportBulletSensor));
			// The pull in front of the portal; a part in it counts as being in the portal (5 s).
			Sensor(walls, "sensorGravity", new Vector2(1.5f, -1f), new Vector2(3f, 2f), typeof(TeleportGravitySensor), typeof(TeleportRagdollSensor));
			GameObject disco = Obj("wallForDisco", walls, typeof(BoxCollider2D));
			disco.tag = "wallsForDisco";
			disco.layer = LayerMask.NameToLayer("walls");
			disco.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -1f);
			disco.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 2f);
			Teleport teleport = w.AddComponent<Teleport>();
			// Portals only move things: no part is ever in their reach.
			teleport.m_baseAttackRadius = 0f;
			teleport.m_baseDamage = 0f;
			teleport.m_baseAmmo = 3;
		});
		TeleportManager portals = GameObject.Find("Managers").GetComponent<TeleportManager>();
		Fields.Set(portals, "m_teleportPref", portal);
		portals.m_cubePrefab = Kit.Prefab("cube", c =>
		{
			Bullet(c, new Vector2(0.4f, 0.4f));
			// The cube blows up by itself (TeleportCube); its BulletStat only lets it pass a portal once.
			c.AddComponent<BulletStat>().m_isActive = false;
			c.AddComponent<TeleportCube>().m_explotionPrefab = Explosion("cube_explosion");
		}, typeof(SpriteRenderer), typeof(Rigidbody2D));

		// Throws grenades that burst on the ragdoll; at level 2 each bounce makes them stronger.
		Template(grid, "granatomet", 30, 13, 450, w =>
		{
			Radius(w, 0.4f, 0f);
			Obj("granatomet_animation", w, typeof(SpriteRenderer), typeof(Animator));
			Granatomet gun = w.AddComponent<Granatomet>();
			Fields.Set(gun, "m_projectilePrefab", Kit.Prefab("grenade", g =>
			{
				g.AddComponent<CircleCollider2D>().radius = 0.15f;
				Bullet(g, Vector2.zero);
				// The grenade hurts by its blast only.
				BulletStat stat = g.AddComponent<BulletStat>();
				stat.m_isActive = false;
				stat.m_type = (WEAPON)30;
				Obj("white_trail", g, typeof(TrailRenderer));
				Obj("white_trail2", g, typeof(TrailRenderer));
				Obj("img", g, typeof(SpriteRenderer));
				g.AddComponent<GranatometBullet>().m_explotionPrefab = Explosion("grenade_blast");
			}, typeof(Animator), typeof(AudioSource), typeof(Rigidbody2D)));
			gun.m_baseAttackRadius = 6f;
			gun.m_baseAmmo = 5;
			gun.m_attackDelay = 1.5f;
			gun.m_projectileSpeed = 8f;
		});

		// The movable block: a wall cube in the middle of a cell that weapons are mounted on.
		Template(grid, "block", 11, 2, 50, w =>
		{
			w.tag = Const.WALLS_TAG;
			w.AddComponent<SpriteRenderer>();
			w.GetComponent<BoxCollider2D>().isTrigger = false;
		});

		// A flamethrower on the walls (level 2: also floor and ceiling) that sets the parts on fire.
		Template(grid, "firegun", 14, 8, 550, w =>
		{
			Radius(w, 0.4f, 0f);
			GameObject anim = Obj("firegun_animation", w, typeof(SpriteRenderer), typeof(Animator));
			Scenes.Particles(Obj("fire", anim));
			Sensor(anim, "sensor", new Vector2(1.5f, 0f), new Vector2(3f, 0.6f), typeof(FireMonsterSensor));
			Firegun gun = w.AddComponent<Firegun>();
			gun.m_baseDamage = 4f;
			gun.m_baseAttackRadius = 3f;
			gun.m_baseAmmo = 30;
			gun.m_attackDelay = 0.2f;
		});

		// Pulls the ragdoll into itself and hurts the nearest part.
		Template(grid, "blackhole", 27, 13, 900, w =>
		{
			Radius(w, 1.5f, 0f);
			Obj("blackhole_animation", w, typeof(SpriteRenderer), typeof(Animator));
			Blackhole hole = w.AddComponent<Blackhole>();
			hole.m_baseDamage = 10f;
			hole.m_baseAttackRadius = 3f;
			hole.m_baseAmmo = 10;
			hole.m_attackDelay = 0.5f;
		});

		// A pool on the floor, three cells wide and two deep, with three piranhas; the root
		// collider is the water, below and right of the root (its top-left corner).
		Template(grid, "water", 21, 4, 350, w =>
		{
			GridElement element = w.GetComponent<GridElement>();
			element.sizeX = 60;
			element.sizeY = 40;
			BoxCollider2D water = w.GetComponent<BoxCollider2D>();
			water.offset = new Vector2(-1f, -1.5f);
			water.size = new Vector2(2f, 3f);
			for (int i = 0; i < 3; i++) AddFish(w, i);
			WaterPool pool = w.AddComponent<WaterPool>();
			pool.m_baseDamage = 5f;
			pool.fishAttackDelay = 0.5f;
		});

		// The monster jumps at the ragdoll from the floor and bites.
		Template(grid, "monstro", 32, 4, 700, w =>
		{
			GameObject bugs = Obj("Bugs", w, typeof(SpriteRenderer), typeof(Rigidbody2D));
			bugs.transform.localPosition = new Vector3(0.3f, 0f, 0f);
			bugs.AddComponent<CircleCollider2D>().radius = 0.3f;
			bugs.tag = "bullet";
			bugs.AddComponent<BulletStat>().m_impulse = 3f;
			Monstro monster = w.AddComponent<Monstro>();
			monster.m_baseDamage = 15f;
			monster.m_baseAmmo = 5;
			monster.m_attackDelay = 1.5f;
		});

		// From a wall it catches the ragdoll in its ray, holds it still and burns it.
		Template(grid, "deathray", 25, 8, 800, w =>
		{
			Radius(w, 0.4f, 0f);
			GameObject anim = Obj("deathray_animation", w, typeof(SpriteRenderer), typeof(Animator));
			Obj("ray", anim, typeof(SpriteRenderer));
			DeathRay ray = w.AddComponent<DeathRay>();
			ray.m_baseDamage = 8f;
			ray.m_baseAttackRadius = 6f;
			ray.m_baseAmmo = 20;
			ray.m_attackDelay = 0.3f;
		});

		// A barrel rocket: the ragdoll touching it is strapped on and flown off the wall until it
		// blows up on the other side or after its fuel.
		Template(grid, "barrel", 18, 13, 400, w =>
		{
			Radius(w, 0.4f, 0f);
			BoxCollider2D box = w.GetComponent<BoxCollider2D>();
			box.offset = new Vector2(0.4f, 0f);
			box.size = new Vector2(0.8f, 0.6f);
			Obj("barrel_animation", w, typeof(SpriteRenderer), typeof(Animator));
			Barrel barrel = w.AddComponent<Barrel>();
			barrel.m_explotionPrefab = Explosion("barrel_explosion");
			barrel.m_baseDamage = 60f;
			barrel.m_baseAmmo = 1;
			barrel.m_explotionRadius = 2f;
			barrel.m_explotionImpulse = 5f;
		});

		// Shoots bolts that stick in the part they hit.
		Template(grid, "crossbow", 4, 8, 300, w =>
		{
			Radius(w, 0.4f, 0f);
			Obj("crossbow_animation", w, typeof(SpriteRenderer), typeof(Animator));
			Crossbow crossbow = w.AddComponent<Crossbow>();
			Fields.Set(crossbow, "m_projectilePrefab", Kit.Prefab("bolt", b =>
			{
				Bullet(b, new Vector2(0.5f, 0.1f));
				Obj("trail", b, typeof(TrailRenderer));
				b.AddComponent<BoltCollision>();
			}, typeof(SpriteRenderer), typeof(Rigidbody2D)));
			crossbow.m_baseDamage = 40f;
			crossbow.m_baseAttackRadius = 7f;
			crossbow.m_baseAmmo = 6;
			crossbow.m_attackDelay = 1.2f;
			crossbow.m_projectileSpeed = 12f;
		});

		// Fires homing rockets that blow up on the ragdoll.
		Template(grid, "rocket", 15, 8, 600, w =>
		{
			Radius(w, 0.4f, 0f);
			Obj("rocket_animation", w, typeof(SpriteRenderer), typeof(Animator));
			RocketLauncher launcher = w.AddComponent<RocketLauncher>();
			Fields.Set(launcher, "m_projectilePrefab", Kit.Prefab("rocketBullet", r =>
			{
				Bullet(r, new Vector2(0.5f, 0.2f));
				r.AddComponent<RocketBullet>().m_explotionPrefab = Explosion("rocket_explosion");
			}, typeof(SpriteRenderer), typeof(Rigidbody2D)));
			launcher.m_baseDamage = 50f;
			launcher.m_baseAttackRadius = 8f;
			launcher.m_baseAmmo = 4;
			launcher.m_attackDelay = 2f;
			launcher.m_projectileSpeed = 5f;
		});

		// Spits acid drops that poison what they splash.
		Template(grid, "acid", 31, 8, 500, w =>
		{
			Radius(w, 0.4f, 0f);
			Obj("acid_animation", w, typeof(SpriteRenderer), typeof(Animator));
			AcidGun gun = w.AddComponent<AcidGun>();
			Fields.Set(gun, "m_projectilePrefab", Kit.Prefab("acid", a =>
			{
				a.AddComponent<CircleCollider2D>().radius = 0.1f;
				Bullet(a, Vector2.zero);
				a.AddComponent<BulletStat>().m_impulse = 1f;
				Obj("trail", a, typeof(TrailRenderer));
				a.AddComponent<AcidBullet>();
			}, typeof(SpriteRenderer), typeof(Rigidbody2D)));
			gun.m_baseDamage = 10f;
			gun.m_baseAttackRadius = 6f;
			gun.m_baseAmmo = 8;
			gun.m_attackDelay = 1f;
			gun.m_projectileSpeed = 9f;
		});
	}

	/// <summary>
	/// A spring of the given type. Its pad (phBody) rests where Spring puts it back after every
	/// throw: (0, -1.013) turned 90 degrees in the spring's space.
	/// </summary>
	static void SpringTemplate(PlacementGrid grid, string key, int id, Spring.SpringType type)
	{
		Template(grid, key, id, 4, 100, w =>
		{
			Radius(w, 0.5f, 0f);
			bool side = type != Spring.SpringType.UP;
			GameObject anim = Path(w, side ? "spring_side_holder 1/spring_side_animation_holder" : "spring_holder/spring_animation_holder");
			anim.AddComponent<SpriteRenderer>();
			anim.AddComponent<Animator>();
			Add<Animator>(anim, "spring_platform/blood").gameObject.AddComponent<SpriteRenderer>();
			GameObject boom = Obj("fire_02", anim);
			Scenes.Particles(boom);
			Scenes.Particles(Obj("ringH", boom));
			Scenes.Particles(Obj("ringV", boom)).gameObject.SetActive(false);
			boom.SetActive(false);
			Obj("bomb", anim, typeof(SpriteRenderer), typeof(Animator)).SetActive(false);

			GameObject pad = Obj("phBody", w, typeof(Rigidbody2D));
			pad.transform.localPosition = new Vector3(0f, -1.013f, 0f);
			pad.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
			BoxCollider2D padBox = pad.AddComponent<BoxCollider2D>();
			padBox.size = new Vector2(0.9f, 0.2f);
			padBox.isTrigger = true;
			pad.AddComponent<SpringAttack>();
			GameObject baseBody = Obj("baseBody", w, typeof(BoxCollider2D));
			baseBody.GetComponent<BoxCollider2D>().offset = new Vector2(0.1f, 0f);
			baseBody.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.9f);
			baseBody.GetComponent<BoxCollider2D>().isTrigger = true;
			CircleProgressor(w);

			Spring spring = w.AddComponent<Spring>();
			spring.m_type = type;
			spring.m_baseDamage = 10f;
			spring.m_baseAmmo = 10;
			spring.m_attackDelay = 0.5f;
		});
	}

	/// <summary>A piranha of the pool: its body, collider and the sprites Fish sorts.</summary>
	static void AddFish(GameObject pool, int i)
	{
		GameObject fish = Obj("fish_" + i, pool, typeof(Rigidbody2D));
		fish.GetComponent<Rigidbody2D>().gravityScale = 0f;
		CircleCollider2D mouth = fish.AddComponent<CircleCollider2D>();
		mouth.radius = 0.15f;
		mouth.isTrigger = true;
		GameObject anim = Path(fish, "fish_holder 1/fish_animation");
		anim.AddComponent<Animator>();
		foreach (string sprite in new[] { "fish_body/body", "fish_ch/fish_ch", "fish_ch0/fish_ch0", "fish_fin/fish_fin", "fish_fin0/fish_fin0", "fish_fin1/fish_fin1", "fish_eye", "fish_pupil", "fish_finn/GameObject" })
		{
			Add<SpriteRenderer>(anim, sprite).sortingOrder = 3;
		}
		Fish script = fish.AddComponent<Fish>();
		Fields.Set(script, "m_ammo", 4);
		Fields.Set(script, "m_ammoMax", 4);
	}

	/// <summary>Moves the weapon's radius centre (BaseWeapon measures its reach from it).</summary>
	static void Radius(GameObject w, float x, float y)
	{
		w.transform.Find("radius_renderer").localPosition = new Vector3(x, y, 0f);
	}

	/// <summary>A trigger box child with the sensor scripts.</summary>
	static GameObject Sensor(GameObject parent, string name, Vector2 offset, Vector2 size, params System.Type[] scripts)
	{
		GameObject g = Obj(name, parent);
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.offset = offset;
		box.size = size;
		foreach (System.Type t in scripts) g.AddComponent(t);
		return g;
	}

	/// <summary>A projectile: tagged and layered "bullet", floating in zero gravity, with a box of the given size unless it has a collider.</summary>
	static void Bullet(GameObject g, Vector2 size)
	{
		g.tag = "bullet";
		g.layer = LayerMask.NameToLayer("bullet");
		g.AddComponent<ZeroGAffected>();
		if (g.GetComponent<Collider2D>() == null) g.AddComponent<BoxCollider2D>().size = size;
	}

	/// <summary>A blast that plays once where it is made and then removes itself.</summary>
	static GameObject Explosion(string name)
	{
		return Kit.Prefab(name, e =>
		{
			ParticleSystem.MainModule main = Obj("particle_system", e).AddComponent<ParticleSystem>().main;
			main.loop = false;
			main.duration = 0.5f;
			main.startLifetime = 0.3f;
			e.AddComponent<SelfDestroyParticleSystem>();
		});
	}
}
