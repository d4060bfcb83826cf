/// <summary>
/// Values shared by the weapons and the sensors. The weapon states must match what BaseWeapon and
/// the weapons use as literals: 2 is the state a weapon deals damage in (Hook goes back to it after
/// each tick, as icegun does with 2 after its shot) and 4 the shot just fired (Gun waits for its
/// attack clip in 4 and then returns to 2).
/// </summary>
public static class Const
{
	public const int WEAPON_ATTAK = 2;
	public const int WEAPON_SHOT = 4;

	// Placement mask of the level 2 guns; Gun, MiniganFake, Sawgun, Shotgun, MiniLaser and Tesla pass
	// the same 253 at that point.
	public const int PLACEMENT_SECONDARY = 253;

	// Game.state while weapons are being placed.
	public const string GAME_STATE_BUILDING = "build";

	// Tag of every ragdoll part collider.
	public const string PLAYER_TAG = "Player";
	// Tag of the wall colliders, the movable block included.
	public const string WALLS_TAG = "walls";
	// The movable block (weapon 11) is tagged as a wall but does not stop a laser beam.
	public const string BLOCK_NAME = "block(Clone)";
}
