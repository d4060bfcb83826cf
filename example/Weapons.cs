using System;
using UnityEngine;
using static Kit;

/// <summary>
/// The weapon prefabs the placement grid instantiates, with their prices. Each family's
/// templates are built in its own file (Guns.cs, Traps.cs, Blades.cs) through Template.
/// </summary>
public static partial class Weapons
{
	public static void Fill(PlacementGrid grid)
	{
		Guns(grid);
		Traps(grid);
		Blades(grid);
	}

	static partial void Guns(PlacementGrid grid);
	static partial void Traps(PlacementGrid grid);
	static partial void Blades(PlacementGrid grid);

	/// <summary>
	/// A weapon template named after its key: [GridElement] with its id and placement mask, a
	/// [BoxCollider2D], an [AudioSource], a "radius_renderer" child; build adds the weapon's own
	/// children and finally its script. It is handed to the grid under its id with its price.
	/// </summary>
	public static GameObject Template(PlacementGrid grid, string key, int id, int placementMode, int cost, Action<GameObject> build)
	{
		GameObject prefab = Kit.Prefab(key, w =>
		{
			w.layer = LayerMask.NameToLayer("weapon");
			GridElement element = w.AddComponent<GridElement>();
			element.m_weaponType = id;
			element.m_placementMode = placementMode;
			w.AddComponent<BoxCollider2D>().isTrigger = true;
			w.AddComponent<AudioSource>();
			Obj("radius_renderer", w, typeof(MeshFilter), typeof(MeshRenderer), typeof(RadiusRenderer));
			build(w);
		});
		grid.m_weaponPrefabs[id] = prefab;
		grid.m_weaponCosts[id] = cost;
		return prefab;
	}

	/// <summary>A "circle_progressor" child, as the charged weapons show their ammo.</summary>
	public static CircleProgressor CircleProgressor(GameObject parent, string path = "circle_progressor")
	{
		GameObject g = Path(parent, path);
		g.AddComponent<MeshFilter>();
		g.AddComponent<MeshRenderer>();
		return g.AddComponent<CircleProgressor>();
	}

	/// <summary>A "progressor" child: a bar that follows the ammo.</summary>
	public static SimpleProgressor SimpleProgressor(GameObject parent, string path = "progressor")
	{
		GameObject g = Path(parent, path);
		Obj("bar", g, typeof(SpriteRenderer));
		return g.AddComponent<SimpleProgressor>();
	}
}
