/// <summary>
/// Kinds of damage, passed as the int weaponType of Ragdoll.DealDamage and RagdollPart.TakeDamage.
/// A weapon's member equals its weapon id (GridElement.GetWeaponType), since the weapons pass their
/// id and TakeDamage casts it back; FIREGUN, GRAVITY_GUN, SHOCK and ICEGUN then read the Firegun,
/// Blackhole, Tesla and icegun component of the hitting object. FIRE, ICE, ACID and ELECTRIC are
/// the damage-over-time ticks and WALL a crash into a wall; they come with no weapon, so they take
/// ids no weapon has (Achievement3 and Achievement6 let 36 pass as a wall hit).
/// </summary>
public enum WEAPON
{
	// Bullet wounds. The minigun's achievements are 13-16, and 13 counts SHOCKER damage.
	SHOCKER = 5,
	BULLETS = 19,		// shotgun

	// Blade wounds. The axe's achievements are 21-24, and 22 counts heads cut off by REINDEER.
	REINDEER = 9,		// axe
	BUZZSAW = 10,		// saw
	GRINDER = 24,		// sawgun

	SHOCK = 13,			// lightning (Tesla)
	FIREGUN = 14,
	GASSING = 18,		// barrel
	SAWN = 23,			// disco: its achievements are 77-80, and 79 counts SAWN damage
	FREEZ_RAY = 25,		// death ray
	GRAVITY_GUN = 27,	// blackhole
	LASER = 28,
	POISON = 31,		// acid gun
	ICEGUN = 33,

	FIRE = 16,
	ICE = 20,
	ACID = 22,
	ELECTRIC = 35,
	WALL = 36
}
