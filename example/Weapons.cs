using UnityEngine;
using static Kit;

/// <summary>The weapon prefabs the placement grid instantiates, with their prices.</summary>
public static partial class Weapons
{
	public static void Fill(PlacementGrid grid)
	{
	}
}
