/// <summary>
/// Weapon ids (GridElement.GetWeaponType) that FatalityManager tells apart.
/// </summary>
public static class WeaponType
{
	public const int WEAPON_MINIGUN = 5;
	public const int WEAPON_FLAMETHROWER = 14;
}
