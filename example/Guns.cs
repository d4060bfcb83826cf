using UnityEngine;
using static Kit;

/// <summary>
/// The mine and the guns: each template holds the children and components its script and the
/// scripts it reaches look up, its prefabs (bullets, sleeves, lightning) as templates, its values
/// and its price. Placement masks (GridElement): 1 ceiling, 2 centre, 4 floor, 8 walls; the guns'
/// upgrades widen theirs to 253.
/// </summary>
public static partial class Weapons
{
	static partial void Guns(PlacementGrid grid)
	{
		// The tutorial's first weapon: on the floor, where the ragdoll lands, at level 1; upgrades add
		// the centre (a mine that sticks), then the walls and the ceiling.
		Template(grid, "mine", 0, 4, 100, w =>
		{
			foreach (string holder in new[] { "mineCenter", "mine_holder" })
			{
				GameObject h = Obj(holder, w, typeof(SpriteRenderer));
				Add<Animator>(h, "mine_glow_holder/mine_glow_animation");
			}
			Obj("selection_renderer", w, typeof(MeshFilter), typeof(MeshRenderer));
			Mine mine = w.AddComponent<Mine>();
			mine.m_baseDamage = 300f;
			// The glow follows a part this near; the blast reaches further.
			mine.m_baseAttackRadius = 1.5f;
			mine.m_baseAmmo = 1;
			mine.m_impul = 5f;
			mine.m_impulseRadius = 2f;
		});

		// The charged cannon: on the walls, it charges and fires one beam at the nearest part.
		Template(grid, "gun", 6, 8, 400, w =>
		{
			GameObject cannon = Obj("cannon_weapon", w, typeof(SpriteRenderer), typeof(Animator), typeof(AttackEnded));
			Scenes.Particles(Path(Add<Animator>(cannon, "cannon_cooler").gameObject, "Particle System"));
			Add<Animator>(Add<Animator>(cannon, "cannon_heart_holder").gameObject, "cannon_heart");
			Add<Animator>(cannon, "cannon_sting_holder");
			Scenes.Particles(Path(cannon, "laser_effect/big light"));
			Scenes.Particles(Path(cannon, "big light"));
			GameObject ray = Obj("gun_ray", cannon, typeof(SpriteRenderer));
			Obj("anim", ray, typeof(Animator));
			ray.AddComponent<Gun_ray>();
			CircleProgressor(cannon);
			Gun gun = w.AddComponent<Gun>();
			gun.m_baseDamage = 350f;
			gun.m_baseAttackRadius = 8f;
			gun.m_baseAmmo = 4;
			gun.m_attackDelay = 1.5f;
		});

		// Fires bullets in bursts, throwing a sleeve at each (MiniganSleeveCreater's animation event).
		Template(grid, "minigun", 5, 8, 200, w =>
		{
			GameObject body = Path(w, "miniguntop/body");
			body.AddComponent<SpriteRenderer>();
			body.AddComponent<Animator>();
			body.AddComponent<AttackEnded>();
			body.AddComponent<MiniganSleeveCreater>();
			Obj("uzi_lazer", body, typeof(SpriteRenderer));
			SimpleProgressor(body);
			MiniganFake minigun = w.AddComponent<MiniganFake>();
			Fields.Set(minigun, "m_sleevePref", Sleeve("minigun_sleeve"));
			minigun.m_baseDamage = 15f;
			minigun.m_baseAttackRadius = 6f;
			minigun.m_baseAmmo = 60;
			minigun.m_attackDelay = 0.1f;
		});

		// One loud shot at a part near the wall, with a muzzle flash and a sleeve.
		Template(grid, "shotgun", 19, 8, 250, w =>
		{
			GameObject anim = Obj("shotgun_animation", w, typeof(SpriteRenderer), typeof(Animator), typeof(AttackEnded));
			SimpleProgressor(anim);
			Shotgun shotgun = w.AddComponent<Shotgun>();
			Fields.Set(shotgun, "m_shoot", Kit.Prefab("shotgun_shoot", MuzzleFlash));
			Fields.Set(shotgun, "m_sleevePref", Sleeve("shotgun_sleeve"));
			shotgun.m_baseDamage = 120f;
			shotgun.m_baseAttackRadius = 4f;
			shotgun.m_baseAmmo = 8;
			shotgun.m_attackDelay = 1f;
		});

		// Launches saw blades ("suriken") at the part; a blade cuts the first part it meets.
		Template(grid, "sawgun", 24, 8, 350, w =>
		{
			GameObject anim = Obj("suriken_animation", w, typeof(SpriteRenderer), typeof(Animator), typeof(AttackEnded));
			Add<Animator>(anim, "suriken_rail/suriken_hot");
			SimpleProgressor(anim);
			Sawgun sawgun = w.AddComponent<Sawgun>();
			Fields.Set(sawgun, "m_suriken", Kit.Prefab("suriken", s =>
			{
				s.tag = "bullet";
				s.layer = LayerMask.NameToLayer("bullet");
				s.AddComponent<CircleCollider2D>().radius = 0.2f;
				Obj("trail", s, typeof(TrailRenderer));
				s.AddComponent<Suriken>();
			}, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(ZeroGAffected)));
			sawgun.m_baseDamage = 150f;
			sawgun.m_baseAttackRadius = 7f;
			sawgun.m_baseAmmo = 6;
			sawgun.m_attackDelay = 1.2f;
		});

		// A beam that burns every part it crosses while the gun has charge.
		Template(grid, "laser", 28, 8, 450, w =>
		{
			GameObject anim = Obj("laser_anim", w, typeof(SpriteRenderer), typeof(Animator));
			GameObject ray = Obj("laser_ray", anim);
			ray.transform.localPosition = new Vector3(0.3f, 0f, 0f);
			Scenes.Particles(Path(ray, "part_holder/part_h"));
			Scenes.Particles(Path(ray, "part_holder/part_v"));
			Scenes.Particles(Path(ray, "trail"));
			Scenes.Particles(Path(ray, "part_player"));
			Obj("img", ray, typeof(SpriteRenderer));
			ray.AddComponent<LaserRay>();
			SimpleProgressor(anim);
			LaserGun laser = w.AddComponent<LaserGun>();
			laser.m_baseDamage = 20f;
			laser.m_baseAttackRadius = 6f;
			laser.m_baseAmmo = 40;
			laser.m_attackDelay = 0.2f;
		});

		// A pair of coils on the floor or the walls; lightning strikes a part between them.
		Template(grid, "lightning", 13, 12, 300, w =>
		{
			w.transform.Find("radius_renderer").localPosition = new Vector3(0.4f, 0f, 0f);
			Ray<TeslaRay>(w);
			SimpleProgressor(Obj("tesla_animation", w, typeof(SpriteRenderer), typeof(Animator)));
			Tesla tesla = w.AddComponent<Tesla>();
			tesla.m_lightingPrefab = Kit.Prefab("lightning", l =>
			{
				Obj("A", l);
				Obj("B", l);
				Lighting lighting = l.AddComponent<Lighting>();
				lighting.m_lightingSegmentPrefab = Kit.Prefab("lighting_segment", s => { }, typeof(MeshFilter), typeof(MeshRenderer), typeof(LightingSegment));
			});
			tesla.m_baseDamage = 60f;
			// The coils strike through their ray only.
			tesla.m_baseAttackRadius = 0f;
			tesla.m_baseAmmo = 20;
			tesla.m_attackDelay = 0.5f;
		});

		// Sprays frost in front of it: every hit freezes the ragdoll. Its sensor freezes the monster.
		Template(grid, "icegun", 33, 13, 400, w =>
		{
			w.transform.Find("radius_renderer").localPosition = new Vector3(1.5f, 0f, 0f);
			GameObject anim = Obj("frost_gun_animation", w, typeof(SpriteRenderer));
			GameObject frost = Obj("frost_animation", anim, typeof(Animator));
			Scenes.Particles(Obj("frost_particles", frost));
			GameObject sensor = Obj("sensor", anim, typeof(BoxCollider2D), typeof(IceMonsterSensor));
			BoxCollider2D area = sensor.GetComponent<BoxCollider2D>();
			area.isTrigger = true;
			area.size = new Vector2(2.5f, 1f);
			area.offset = new Vector2(1.5f, 0f);
			CircleProgressor(w);
			icegun gun = w.AddComponent<icegun>();
			Fields.Set(gun, "m_iceBulletPref", Kit.Prefab("ice_bullet", b =>
			{
				b.layer = LayerMask.NameToLayer("bullet");
				b.AddComponent<CircleCollider2D>().radius = 0.1f;
				b.AddComponent<IceCollision>();
			}, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(ZeroGAffected)));
			gun.m_baseDamage = 25f;
			gun.m_baseAttackRadius = 1.5f;
			gun.m_baseAmmo = 30;
			gun.m_attackDelay = 0.25f;
		});

		// A pair of wall lasers; the beam between them burns the parts that cross it.
		Template(grid, "mini_laser", 34, 8, 250, w =>
		{
			w.transform.Find("radius_renderer").localPosition = new Vector3(0.3f, 0f, 0f);
			Obj("img", Ray<MinilaserRay>(w), typeof(SpriteRenderer));
			Obj("minilaser_animation", w, typeof(SpriteRenderer), typeof(Animator));
			CircleProgressor(Obj("minilaser_base", w, typeof(SpriteRenderer)));
			MiniLaser laser = w.AddComponent<MiniLaser>();
			laser.m_baseDamage = 30f;
			// The lasers burn through their beam only.
			laser.m_baseAttackRadius = 0f;
			laser.m_baseAmmo = 20;
			laser.m_attackDelay = 0.3f;
		});
	}

	/// <summary>A short burst that plays once as soon as it is made; its gun removes it when done.</summary>
	static void MuzzleFlash(GameObject g)
	{
		ParticleSystem.MainModule main = g.AddComponent<ParticleSystem>().main;
		main.loop = false;
		main.duration = 0.2f;
		main.startLifetime = 0.2f;
	}

	/// <summary>
	/// The imprints a shock leaves of each living part (DecalManager.SpawnRagdollShockDecal), each
	/// with its "sprite".
	/// </summary>
	public static void ShockDecals(DecalManager decals)
	{
		foreach (string field in new[] { "m_headDecal", "m_body0Decal", "m_body2Decal", "m_legL0Decal", "m_legL1Decal", "m_legR0Decal", "m_legR1Decal", "m_armL0Decal", "m_armL1Decal", "m_armR0Decal", "m_armR1Decal" })
		{
			Fields.Set(decals, field, Kit.Prefab("shock" + field.Substring(1), d => Obj("sprite", d, typeof(SpriteRenderer))));
		}
	}

	/// <summary>A sleeve a gun throws: it falls (or floats in zero gravity) for a while, then its gun removes it.</summary>
	static GameObject Sleeve(string name)
	{
		return Kit.Prefab(name, s => s.AddComponent<Sleeve>().m_lifeTime = 1f, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(ZeroGAffected));
	}

	/// <summary>The "ray" trigger of a pair weapon, which its main half sizes to the stretch between the two.</summary>
	static GameObject Ray<T>(GameObject w) where T : Component
	{
		GameObject ray = Obj("ray", w, typeof(MeshFilter), typeof(MeshRenderer));
		BoxCollider2D sensor = ray.AddComponent<BoxCollider2D>();
		sensor.isTrigger = true;
		sensor.size = new Vector2(0f, 0.3f);
		ray.AddComponent<T>();
		return ray;
	}
}
