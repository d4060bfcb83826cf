using UnityEngine;
using static Kit;

/// <summary>
/// The finishing scenes FatalityManager spawns, with their words and the titles and props the
/// scene scripts spawn in turn. Each holds the children and components its script looks up; the
/// scenes with no script of their own are their (blank) animation only. Every scene is on the
/// "fatality" layer, which the weapons do not touch while it plays.
/// </summary>
public static partial class Scenes
{
	static void BuildFatalities(FatalityManager fm)
	{
		fm.m_fireality = Scene("fireality", f =>
		{
			GameObject collider = Obj("collider", f, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(FirealityHitSensor));
			collider.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.5f);
			GameObject anim = Obj("fireality animation", f, typeof(Animator), typeof(FirealityAnim));
			Obj("spike8", anim, typeof(SpriteRenderer));
		}, typeof(AudioSource), typeof(Fireality));
		fm.m_fireality_word = Word("fireality_word");

		fm.m_fishality = Scene("fishality", f =>
		{
			// The bones play as soon as the scene shows them.
			Obj("fish_pooping", f, typeof(ParticleSystem)).SetActive(false);
		}, typeof(AudioSource), typeof(Fishality));
		fm.m_fishality_word = Word("fishality_word");

		fm.m_poisonality = Scene("poisonality", p =>
		{
			BoxCollider2D acid = p.GetComponent<BoxCollider2D>();
			acid.isTrigger = true;
			acid.offset = new Vector2(5f, -3.5f);
			acid.size = new Vector2(2f, 2f);
			GameObject barrel = Obj("barrel_poisonality", p, typeof(Animator));
			barrel.transform.localPosition = new Vector3(5f, -3.5f, 0f);
			Particles(Obj("particle", barrel));
			GameObject hook = Obj("KRUK_POISONALITY", p, typeof(Animator));
			Obj("GameObject", hook, typeof(Rigidbody2D), typeof(HingeJoint2D));
			Fields.Set(p.GetComponent<Poisonality>(), "m_text", Title("poisonality_text"));
		}, typeof(AudioSource), typeof(BoxCollider2D), typeof(Poisonality));
		fm.m_poisonality_word = Word("poisonality_word");

		fm.m_bulletality = Scene("bulletality", b => Obj("guns", b, typeof(Animator), typeof(Buletality_main_anim)), typeof(AudioSource), typeof(Buletality));
		fm.m_bulletality_word = Word("bulletality_word");

		fm.m_sawality = Scene("sawality", s =>
		{
			Obj("saw", s, typeof(Animator), typeof(Sawality_animation));
			Fields.Set(s.GetComponent<Sawality>(), "m_textPref", Title("sawality_text"));
		}, typeof(AudioSource), typeof(Sawality));
		fm.m_sawality_word = Word("sawality_word");

		fm.m_springality = Scene("springality", s => Fields.Set(s.GetComponent<Springality>(), "m_text", Title("springality_text")), typeof(Springality));

		fm.m_monstrality = Scene("monstrality", m =>
		{
			GameObject bear = Obj("bear_animation", m, typeof(Animator), typeof(MonstralityTrigers));
			GameObject car = Obj("car", bear, typeof(AudioSource));
			Particles(Obj("fire", car));
			Particles(Obj("fire_2", car));
			GameObject floor = Obj("sensor_floor", m, typeof(BoxCollider2D), typeof(MonstralitySensorFloor));
			floor.GetComponent<BoxCollider2D>().isTrigger = true;
			floor.GetComponent<BoxCollider2D>().size = new Vector2(18f, 1f);
			floor.transform.localPosition = new Vector3(0f, -4f, 0f);
			Monstrality monstrality = m.GetComponent<Monstrality>();
			Fields.Set(monstrality, "m_text", Title("monstrality_text"));
			Fields.Set(monstrality, "m_blood", Title("monstrality_blood"));
		}, typeof(Monstrality));

		// Named so that its instance is "Crossbowality(Clone)", which the bolts look up.
		fm.m_crossbowality = Scene("Crossbowality", c =>
		{
			for (int i = 0; i < 3; i++)
			{
				GameObject bolt = Obj("bolt_" + i, c, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(HingeJoint2D), typeof(SpriteRenderer), typeof(CrossbowalityBoltSensor));
				bolt.transform.localPosition = new Vector3(-8f, 2f * i - 2f, 0f);
				bolt.GetComponent<BoxCollider2D>().isTrigger = true;
				bolt.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.1f);
				bolt.GetComponent<HingeJoint2D>().enabled = false;
			}
			Fields.Set(c.GetComponent<Crossbowality>(), "m_text", Title("crossbowality_text"));
		}, typeof(Crossbowality));

		fm.m_rocketality = Scene("rocketality", r =>
		{
			// Every child is a hole; they show when the scene starts.
			for (int i = 0; i < 5; i++)
			{
				GameObject hole = Obj("hole_" + i, r);
				hole.transform.localPosition = new Vector3(4f * i - 8f, -4.2f, 0f);
				Obj("rocketality_hole_animation", hole, typeof(Animator), typeof(SpriteRenderer));
				hole.SetActive(false);
			}
			Rocketality rocketality = r.GetComponent<Rocketality>();
			Fields.Set(rocketality, "m_text", Title("rocketality_text"));
			Fields.Set(rocketality, "m_rocket", Kit.Prefab("rocketBullet", b =>
			{
				b.tag = "bullet";
				b.layer = LayerMask.NameToLayer("fatality");
				b.GetComponent<Rigidbody2D>().gravityScale = 0f;
				b.GetComponent<CircleCollider2D>().radius = 0.1f;
			}, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(RocketBullet)));
		}, typeof(Rocketality));

		fm.m_portality = Scene("portality", p =>
		{
			BoxCollider2D catcher = p.GetComponent<BoxCollider2D>();
			catcher.isTrigger = true;
			catcher.size = new Vector2(18f, 1f);
			Portality portality = p.GetComponent<Portality>();
			Fields.Set(portality, "m_textPref", Title("portality_text"));
			Fields.Set(portality, "m_platformPref", Kit.Prefab("portality_platform", q => { }, typeof(Animator), typeof(SpriteRenderer)));
		}, typeof(AudioSource), typeof(BoxCollider2D), typeof(Portality));

		fm.m_plasmality = Scene("plasmality", p => Fields.Set(p.GetComponent<Plasmality>(), "m_text", Title("plasmality_text")), typeof(AudioSource), typeof(Plasmality));

		fm.m_frosenality = Scene("frozenality", f =>
		{
			// The frost covers the screen once moved to its centre; it starts clear.
			GameObject frost = Obj("frost", f, typeof(SpriteRenderer));
			frost.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
			Obj("frozenality_barrel", f, typeof(Animator), typeof(SpriteRenderer));
			Fields.Set(f.GetComponent<Frozenality>(), "m_text", Title("frozenality_text"));
		}, typeof(AudioSource), typeof(Frozenality));

		fm.m_gravitality = Scene("gravitality", g => Fields.Set(g.GetComponent<Gravitality>(), "m_text", Title("gravitality_text")), typeof(AudioSource), typeof(Gravitality));

		fm.m_wallality = Scene("wallality", w => Fields.Set(w.GetComponent<Wallality>(), "m_text", Title("wallality_text")), typeof(AudioSource), typeof(Wallality));

		fm.m_bladality = Scene("bladality", b =>
		{
			foreach (string floor in new[] { "GameObject", "GameObject (2)", "GameObject (3)", "GameObject (4)", "GameObject (5)", "GameObject (6)" })
				Obj(floor, b, typeof(SpriteRenderer));
			GameObject blade = Obj("blade_1 (2)", b, typeof(SpriteRenderer));
			Obj("GameObject", blade, typeof(SpriteRenderer));
			for (int i = 1; i <= 6; i++) Obj("GameObject (" + i + ")", blade, typeof(SpriteRenderer));
		}, typeof(Animator), typeof(AudioSource), typeof(BladealityBloodSwitcher));

		fm.m_hookality = Scene("hookality", h =>
		{
			GameObject blood = Obj("hookality_blood_animation", h, typeof(Animator));
			Obj("hook_blood", blood, typeof(SpriteRenderer));
			Obj("hook_blood1", blood, typeof(SpriteRenderer));
			// Its frames are named by their number, from 2, which the switcher reads.
			GameObject frames = Obj("hook_blood2", blood, typeof(SpriteRenderer));
			frames.AddComponent<SpriteFrames>().m_frames = new[] { Blank("hook_blood_2"), Blank("hook_blood_3"), Blank("hook_blood_4"), Blank("hook_blood_5") };
			frames.GetComponent<SpriteRenderer>().sprite = frames.GetComponent<SpriteFrames>().m_frames[0];
		}, typeof(Animator), typeof(AudioSource), typeof(MacealityBloodSwitcher));

		// Likely the sawgun's scene: its blade breaks in four.
		fm.m_shurikenality = Scene("shurikenality", s =>
		{
			for (int i = 0; i < 4; i++) Obj("brokenBlade" + i, s, typeof(SpriteRenderer));
		}, typeof(Animator), typeof(AudioSource), typeof(BrokenBladeSwitcher));

		// The scenes that are their animation only.
		fm.m_minality = Scene("minality", null);
		fm.m_bombality = Scene("bombality", null);
		fm.m_bombality_word = Word("bombality_word");
		fm.m_grenadality = Scene("grenadality", null);
		fm.m_stakality = Scene("stakality", null);
		fm.m_laserality = Scene("laserality", null);
		fm.m_shotgunality = Scene("shotgunality", null);
		fm.m_spikality = Scene("spikality", null);
		fm.m_fatality = Scene("minigunality", null);
		fm.m_diskality = Scene("diskality", null);
		fm.m_blackholeality = Scene("blackholeality", null);
		fm.m_lightingality = Scene("lightingality", null);
		fm.m_lightingality_word = Word("lightingality_word");
	}

	/// <summary>A scene template on the "fatality" layer; build adds its children (null: none).</summary>
	static GameObject Scene(string name, System.Action<GameObject> build, params System.Type[] components)
	{
		if (components.Length == 0) components = new[] { typeof(Animator), typeof(AudioSource) };
		return Kit.Prefab(name, s =>
		{
			if (build != null) build(s);
			BaseWeapon.SetLayerRecursively(s, "fatality");
		}, components);
	}

	/// <summary>The scene's name in big letters, shown beside it.</summary>
	static GameObject Word(string name)
	{
		return Kit.Prefab(name, w => { }, typeof(Animator), typeof(SpriteRenderer));
	}

	/// <summary>A title or prop a scene spawns (Frozenality reads the title's AudioSource).</summary>
	static GameObject Title(string name)
	{
		return Kit.Prefab(name, t => { }, typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
	}
}

/// <summary>
/// Stands in for an animation clip that steps a sprite through its frames, as the hook scene's
/// blood animation does before its switcher recolours the frame.
/// </summary>
public class SpriteFrames : MonoBehaviour
{
	public Sprite[] m_frames;
	public float m_frameTime = 0.1f;

	void Update()
	{
		GetComponent<SpriteRenderer>().sprite = m_frames[(int)(Time.time / m_frameTime) % m_frames.Length];
	}
}
