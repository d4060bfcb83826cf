using UnityEngine;
using static Kit;

/// <summary>
/// The axe, the saw and the disco ball: each template holds the children and components its
/// script looks up, its values and its price. Children are laid out in the weapon's own space,
/// whose x axis points into the room. Placement masks (GridElement): 1 ceiling, 2 centre, 4 floor,
/// 8 walls.
/// </summary>
public static partial class Weapons
{
	static partial void Blades(PlacementGrid grid)
	{
		// An axe hanging from the ceiling chops at what comes within its reach; spent, its blade
		// breaks in four.
		Template(grid, "axe", 9, 1, 350, w =>
		{
			Radius(w, 1.2f, 0f);
			GameObject arm = Obj("axe_animation", w, typeof(SpriteRenderer), typeof(Animator));
			GameObject blade = Obj("blade", arm, typeof(SpriteRenderer));
			blade.transform.localPosition = new Vector3(1.2f, 0f, 0f);
			blade.tag = "axe_blade";
			blade.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.6f);
			Obj("blood", blade, typeof(SpriteRenderer));
			GameObject broken = Obj("broken_blade", arm, typeof(BrokenBladeSwitcher));
			broken.transform.localPosition = blade.transform.localPosition;
			for (int i = 0; i < 4; i++) Obj("brokenBlade" + i, broken, typeof(SpriteRenderer));
			Axe axe = w.AddComponent<Axe>();
			axe.m_baseDamage = 100f;
			axe.m_baseAttackRadius = 0.8f;
			axe.m_baseAmmo = 8;
			axe.m_attackDelay = 1f;
		});

		// A spinning saw blade on the floor, a wall or the ceiling cuts the parts that touch it.
		Template(grid, "saw", 10, 13, 300, w =>
		{
			Radius(w, 0.5f, 0f);
			GameObject saw = Obj("saw", w, typeof(SpriteRenderer), typeof(Animator));
			saw.transform.localPosition = new Vector3(0.5f, 0f, 0f);
			saw.tag = "saw";
			saw.AddComponent<CircleCollider2D>().radius = 0.4f;
			Obj("blood", saw, typeof(SpriteRenderer));
			Saw blade = w.AddComponent<Saw>();
			blade.m_baseDamage = 80f;
			blade.m_baseAttackRadius = 0.6f;
			blade.m_baseAmmo = 12;
			blade.m_attackDelay = 0.5f;
		});

		// A disco ball hanging from the ceiling sears the parts in its reach with its beam; walls and
		// portals block the beam. Only in the full version.
		Template(grid, "disco", 23, 1, 800, w =>
		{
			Radius(w, 0.5f, 0f);
			GameObject ball = Obj("disco_animation", w, typeof(SpriteRenderer), typeof(Animator));
			ball.transform.localPosition = new Vector3(0.5f, 0f, 0f);
			Obj("ray", ball, typeof(SpriteRenderer));
			Disco disco = w.AddComponent<Disco>();
			disco.m_baseDamage = 20f;
			disco.m_baseAttackRadius = 4f;
			// Beams for 50 s: enough to keep the disco going for Achievement77's 30 s in one go.
			disco.m_baseAmmo = 100;
			disco.m_attackDelay = 0.5f;
		});
	}
}
