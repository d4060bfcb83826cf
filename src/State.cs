/// <summary>
/// Values of BaseWeapon.m_state. The weapons also pass some as literals: 2 ready to attack again,
/// 4 a shot just fired, 6 hidden (icegun), 7 Gun's end.
/// </summary>
public static class State
{
	// Building mode and fatality wait: the weapon does not attack.
	public const int IDLE = 0;
	// Play mode: the weapon follows, charges and attacks.
	public const int ATTACK = Const.WEAPON_ATTAK;
	// A shot was fired; the weapon waits for its shot to finish (UpdateShotAnim) before the next.
	public const int SHOT = Const.WEAPON_SHOT;
	public const int HIDE = 6;
	// Out of ammo: no more attacks until building mode.
	public const int END = 7;
}
