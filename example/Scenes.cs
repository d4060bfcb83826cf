/*
 * Builds the scenes the game loads by creating named objects with the children and components its
 * scripts look up, using blank sprites and particle systems that stay idle. Register maps each
 * scene name to a builder. BuildBaseScene creates the cameras and root objects, calls the section
 * builders, then builds the live ragdoll and the Game object. Game receives the live ragdoll's
 * position and a ragdoll template built by the same BuildRagdollParts, so the two have identical
 * parts. The ragdoll tables are parallel arrays indexed by part number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using StandIn;
using static Kit;

/// <summary>
/// The host's scenes, built as their objects, children and components are looked up by the
/// scripts. Prefabs are template objects handed to the fields that hold them; art is blank.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Builders are handed over as delegates, so nothing is built until a scene is loaded.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("video_permission", () => Obj("VideoPermission", null, typeof(VideoPermission)));
		Host.RegisterScene("base_scene", BuildBaseScene);
	}

	/// <summary>A blank sprite of the given size in pixels.</summary>
	public static Sprite Blank(string name, int w = 4, int h = 4)
	{
		// The sprite covers the whole texture and pivots at its centre; with the defaults it is 4
		// by 4 pixels.
		Sprite s = Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	/// <summary>A particle system that does not play until the code starts it.</summary>
	public static ParticleSystem Particles(GameObject g)
	{
		ParticleSystem p = g.AddComponent<ParticleSystem>();
		// MainModule is a struct that writes through to its particle system, so setting
		// playOnAwake on this local copy still takes effect.
		ParticleSystem.MainModule main = p.main;
		main.playOnAwake = false;
		return p;
	}

	public static void BuildBaseScene()
	{
		// The MainCamera tag is what Camera.main finds, and the pointer command converts its
		// points through that camera.
		Obj("Main Camera", null, typeof(Camera), typeof(MainCamera)).tag = "MainCamera";
		GameObject clear = Obj("ClearScreen", null, typeof(ClearScreen));
		Obj("ClearCamera", clear, typeof(Camera), typeof(ClearCamera));
		Obj("ScreenshotCamera", null, typeof(Camera), typeof(ScreenshotCamera));
		Obj("GAv4", null, typeof(GoogleAnalyticsV4));
		Obj("PlayerMoney", null, typeof(PlayerMoney));

		BuildSounds();
		BuildManagers();
		BuildDecalCombiner();
		BuildCanvas();
		BuildBackground();
		BuildWalls();
		BuildPlacementGrid();
		Label("Text", Ui("LogOutput", null, typeof(LogOutput)));

		GameObject ragdoll = BuildRagdoll();
		ragdoll.name = "ragdoll";

		GameObject game = Obj("Game", null, typeof(Game), typeof(SaveGameBeforeQuit));
		Game g = game.GetComponent<Game>();
		// The start position is the live ragdoll's world position, (0, 1, 0).
		g.m_ragdollStartPos = ragdoll.transform.position;
		// The template gets the same twelve parts, joints and components as the live ragdoll; its
		// root position is not set here.
		g.m_ragdollPrefab = Kit.Prefab("ragdoll", r => BuildRagdollParts(r));
	}

	/// <summary>The decal baker: on S its camera renders the decals into a texture that replaces its children.</summary>
	static void BuildDecalCombiner()
	{
		// The camera is disabled, so it renders only when asked, and its target is a 512 by 512
		// texture with no depth buffer.
		Camera camera = Obj("DecalCamera", null, typeof(Camera)).GetComponent<Camera>();
		camera.enabled = false;
		camera.targetTexture = new RenderTexture(512, 512, 0);
		combiner c = Obj("DecalCombiner", null).AddComponent<combiner>();
		Fields.Set(c, "m_camera", camera);
		// The combiner gets the same texture the camera renders into.
		Fields.Set(c, "m_renderTexture", camera.targetTexture);
	}

	static void BuildSounds()
	{
		Obj("FatalitySound", null, typeof(AudioSource), typeof(FatalitySound));
		Obj("WeaponSound", null, typeof(AudioSource), typeof(WeaponSound));
	}

	static void BuildManagers()
	{
		// The holders are created before DecalManager is added, so they already exist when the
		// component arrives.
		GameObject decals = Obj("DecalManager", null);
		Obj("blood_holder", decals);
		Obj("shock_holder", decals);
		DecalManager dm = decals.AddComponent<DecalManager>();
		Weapons.ShockDecals(dm);
		BuildFatalities(Obj("FatalityManager", null, typeof(FatalityManager)).GetComponent<FatalityManager>());
		DamagesManager damages = Obj("DamagesManager", null, typeof(DamagesManager)).GetComponent<DamagesManager>();
		damages.m_damagePrefab = Kit.Prefab("damage", d => { }, typeof(TextMesh));
		BuildPools(Obj("PoolManager", null, typeof(PoolManager)).GetComponent<PoolManager>());
		// The AudioSource and the idle particle system are in place before ZeroGEffect is added.
		GameObject zeroG = Obj("ZeroGEffect", null, typeof(AudioSource));
		Particles(zeroG);
		zeroG.AddComponent<ZeroGEffect>();
		Obj("Managers", null, typeof(TeleportManager), typeof(CrossbowBoltManager), typeof(RocketBulletManager));
		BuildHelmets(Obj("HelmetManager", null));
		BuildSkins(Obj("SkinManager", null));
		GameObject starts = Obj("FullStartsManager", null);
		Add<TextMesh>(starts, "countStarts/count");
		starts.AddComponent<FullStartsManager>();
	}

	/// <summary>The pooled blood stains, particle bursts and explosions.</summary>
	static void BuildPools(PoolManager pools)
	{
		// Each pool gets a template of its own; the three decal pools differ only in name and
		// DecalType.
		pools.bloodDecalPool = new Pool { m_prefab = Decal("blood_decal", BloodDecal.DecalType.NORMAL) };
		pools.axeBloodDecalPool = new Pool { m_prefab = Decal("axe_blood_decal", BloodDecal.DecalType.AXE) };
		pools.explosionDecalPool = new Pool { m_prefab = Decal("explosion_decal", BloodDecal.DecalType.EXPLOTION) };
		pools.bloodParticlesPool = new Pool { m_prefab = Kit.Prefab("blood_particles", b => { Particles(b); b.AddComponent<BloodParticles>(); }) };
		pools.sparkParticlesPool = new Pool { m_prefab = Kit.Prefab("spark_particles", b => Particles(b)) };
		pools.granatometBulletExplosionPool = new Pool { m_prefab = Explosion("grenade_explosion") };
		pools.mineCenterExplosionPool = new Pool { m_prefab = Explosion("mine_center_explosion") };
		pools.mineWallExplosionPool = new Pool { m_prefab = Explosion("mine_wall_explosion") };
	}

	static GameObject Decal(string name, BloodDecal.DecalType type)
	{
		// Each decal template has a child "sprite" with a SpriteRenderer, and its BloodDecal
		// carries the given type.
		return Kit.Prefab(name, d => { Obj("sprite", d, typeof(SpriteRenderer)); d.AddComponent<BloodDecal>().m_type = type; });
	}

	static GameObject Explosion(string name)
	{
		// Each explosion template has three idle particle systems: one on the root and one on each
		// of the children ringH and ringV.
		return Kit.Prefab(name, e => { Particles(e); Particles(Obj("ringH", e)); Particles(Obj("ringV", e)); });
	}

	static void BuildBackground()
	{
		// body is the last object on the path door/holder/border/body under GameBackground.
		GameObject body = Path(Obj("GameBackground", null), "door/holder/border/body");
		Add<SkinSwitcher>(body, "GameObject");
		Add<SpriteRenderer>(body, "GameObject/helmetDrop");
		// Together with "GameObject", this adds twelve skin switchers: "GameObject" and
		// "GameObject (1)" through "GameObject (11)".
		for (int i = 1; i <= 11; i++) Add<SkinSwitcher>(body, "GameObject (" + i + ")");
	}

	/// <summary>The room's walls: one object "walls", tagged and layered "walls", with a box
	/// collider for the floor, the ceiling and each side (the portals cut gaps in them).</summary>
	static void BuildWalls()
	{
		// All four colliders sit on one object. The 20-wide floor and ceiling at y = ±5 span x
		// from -10 to 10 and reach past the side walls at x = ±9, which leaves an open area from
		// -8.5 to 8.5 across and -4.5 to 4.5 up.
		GameObject walls = Obj("walls", null, typeof(WallManager));
		walls.tag = "walls";
		walls.layer = LayerMask.NameToLayer("walls");
		Wall(walls, new Vector2(0f, -5f), new Vector2(20f, 1f));
		Wall(walls, new Vector2(0f, 5f), new Vector2(20f, 1f));
		Wall(walls, new Vector2(-9f, 0f), new Vector2(1f, 10f));
		Wall(walls, new Vector2(9f, 0f), new Vector2(1f, 10f));
	}

	static void Wall(GameObject walls, Vector2 offset, Vector2 size)
	{
		BoxCollider2D box = walls.AddComponent<BoxCollider2D>();
		box.offset = offset;
		box.size = size;
	}
}

public static partial class Scenes
{
	/// <summary>
	/// PartPaths, PartTypes, PartPos and PartJoint run in parallel, so entry i of each describes
	/// the same one of the twelve parts.
	/// </summary>
	static readonly string[] PartPaths = { "head", "body/body0", "body/body1", "body/body2", "legL/legL0", "legL/legL1", "legR/legR0", "legR/legR1", "armL/armL0", "armL/armL1", "armR/armR0", "armR/armR1" };
	static readonly PartTypeEnum[] PartTypes = { PartTypeEnum.m_head, PartTypeEnum.m_bodyTop, PartTypeEnum.m_bodyMiddle, PartTypeEnum.m_bodyLower, PartTypeEnum.m_legL0, PartTypeEnum.m_legL1, PartTypeEnum.m_legR0, PartTypeEnum.m_legR1, PartTypeEnum.m_armL0, PartTypeEnum.m_armL1, PartTypeEnum.m_armR0, PartTypeEnum.m_armR1 };
	// Where each part hangs, relative to the ragdoll, and which part it is jointed to.
	static readonly Vector2[] PartPos = { new Vector2(0f, 1.6f), new Vector2(0f, 1f), new Vector2(0f, 0.5f), new Vector2(0f, 0f), new Vector2(-0.2f, -0.6f), new Vector2(-0.2f, -1.2f), new Vector2(0.2f, -0.6f), new Vector2(0.2f, -1.2f), new Vector2(-0.5f, 1f), new Vector2(-0.5f, 0.4f), new Vector2(0.5f, 1f), new Vector2(0.5f, 0.4f) };
	/// <summary>
	/// Each entry is the index of the part this one hinges to, and -1 means no hinge. For example,
	/// the head (0) hangs from body/body0 (1), and legL1 (5) hangs from legL0 (4), so body0 is the
	/// root of the chain.
	/// </summary>
	static readonly int[] PartJoint = { 1, -1, 1, 2, 3, 4, 3, 6, 1, 8, 1, 10 };

	public static GameObject BuildRagdoll()
	{
		GameObject ragdoll = Obj("ragdoll", null);
		// Part positions are local, so the head at (0, 1.6) ends up at world height 2.6.
		ragdoll.transform.position = new Vector3(0f, 1f, 0f);
		BuildRagdollParts(ragdoll);
		return ragdoll;
	}

	/// <summary>The ragdoll's twelve parts with their bodies, joints, sprites and effects.</summary>
	public static void BuildRagdollParts(GameObject ragdoll)
	{
		// The layer is set first because every part copies it.
		ragdoll.layer = LayerMask.NameToLayer("ragdoll");
		Obj("audio_main", ragdoll, typeof(AudioSource));
		Obj("audio_idle", ragdoll, typeof(AudioSource));
		GameObject[] parts = new GameObject[PartPaths.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			GameObject p = Path(ragdoll, PartPaths[i]);
			parts[i] = p;
			p.transform.localPosition = PartPos[i];
			p.tag = "Player";
			p.layer = ragdoll.layer;
			p.AddComponent<Rigidbody2D>();
			p.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.5f);
			p.AddComponent<SpriteRenderer>().sprite = Blank(p.name);
			p.AddComponent<Animator>();
			foreach (string fx in new[] { "fire", "fire_2", "ice_sparks", "poison_part", "lighting" }) Particles(Path(p, fx));
			GameObject blood = Path(p, "blood");
			Particles(blood);
			blood.AddComponent<ParticleBloodSwitcher>();
			foreach (string a in new[] { "bullets", "blades" }) { GameObject o = Path(p, a); o.AddComponent<Animator>(); o.AddComponent<SpriteRenderer>(); }
			foreach (string s in new[] { "fire_img", "ice", "poison" }) Add<SpriteRenderer>(p, s);
			p.AddComponent<SkinSwitcher>().m_partType = PartTypes[i];
			p.AddComponent<RagdollPart>();
		}
		// Joints are made in a second pass because a part can hinge to a later one: the head (0)
		// connects to body0 (1), which does not exist yet during the first pass.
		for (int i = 0; i < parts.Length; i++)
		{
			RagdollPart part = parts[i].GetComponent<RagdollPart>();
			if (PartJoint[i] < 0) continue;
			HingeJoint2D joint = parts[i].AddComponent<HingeJoint2D>();
			joint.connectedBody = parts[PartJoint[i]].GetComponent<Rigidbody2D>();
			joint.useLimits = true;
			// Links are recorded in both directions. body0 ends up with four: the head, body1,
			// armL0 and armR0.
			part.m_arrConnectedPart.Add(parts[PartJoint[i]]);
			parts[PartJoint[i]].GetComponent<RagdollPart>().m_arrConnectedPart.Add(parts[i]);
		}
		// The head and the body0 number are added once the parts exist, and Ragdoll is added last,
		// after every part is built.
		parts[0].AddComponent<RagdollHead>();
		Add<SpriteRenderer>(parts[0], "helmet/staticHelmet");
		GameObject number = Path(parts[1], "number");
		number.AddComponent<MeshRenderer>();
		number.AddComponent<TextMesh>();
		number.AddComponent<RagdollNumber>();
		ragdoll.AddComponent<Ragdoll>().m_iceSparksPrefab = Kit.Prefab("ice_sparks", s => Particles(s));
	}
}

public static partial class Scenes
{
	static void BuildPlacementGrid()
	{
		GameObject grid = Obj("PlacementGrid", null);
		Path(grid, "zones/centre");
		PlacementGrid g = grid.AddComponent<PlacementGrid>();
		Weapons.Fill(g);

		GameObject info = Obj("WeaponInfo", null);
		Ui("icon", info, typeof(Image));
		Label("name", info);
		Label("cost", info);
		info.AddComponent<WeaponInfo>();
	}
}
