/// <summary>
/// Finishing scenes, by the weaponType of the killing hit (FatalityManager.Create gets it from
/// RagdollPart.TakeDamage), so each value is the weapon id (GridElement.GetWeaponType) or the
/// damage-over-time id (WEAPON) that plays that scene. The values are case labels of one switch
/// and must stay distinct. FATALITY_FIRE is not 0: the current type starts at 0 and FatalityManager
/// keeps the ragdoll burning while it equals FATALITY_FIRE.
/// Pairs that share a scene take the weapon and its damage-over-time tick (FIRE, ACID, ELECTRIC,
/// ICE).
/// </summary>
public enum FatalityType
{
	FATALITY_MINE = 0,
	// The three springs (1 up, 2 left, 3 right) share one scene bound to the killing spring.
	FATALITY_SPRINGALITY = 1,
	FATALITY_MINALITY = 2,
	FATALITY_GRIPPALITY = 3,
	FATALITY_CROSSBOWALITY = 4,
	// The minigun: it keeps firing through the scene (FatalityManager leaves it out of building
	// mode), and its achievements are 13-16.
	FATALITY_BULLETALITY = 5,
	FATALITY_PLASMALITY = 6,			// gun
	FATALITY_GRAVITANILITY = 7,
	FATALITY_PORTALITY = 8,				// teleport (TeleportCube passes 8)
	FATALITY_BLADALITY = 9,				// axe
	FATALITY_SAWALITY = 10,
	FATALITY_MECH_CONSTRUCT_WALL = 11,	// block
	FATALITY_HOOKALITY = 12,
	FATALITY_MECH_LIGHTING = 13,
	FATALITY_MECH_FLAMETHROWER = 14,	// firegun
	FATALITY_ROCKETALITY = 15,
	FATALITY_STAKALITY = 17,
	FATALITY_BOMBALITY = 18,			// barrel: achievements 49-52, 51 counts hits while riding it
	FATALITY_SHOTGUNALITY = 19,
	FATALITY_FISHALITY = 21,			// water (its WaterPool is read from the killing weapon)
	FATALITY_DISKALITY = 23,			// disco: achievements 77-80
	FATALITY_SHURIKENALITY = 24,		// sawgun
	// Its achievement 88 sits in the group 85-88 of the death ray (85: a spring hit in the ray).
	FATALITY_MINIGUN = 25,
	FATALITY_SPIKALITY = 26,
	FATALITY_BLACKHOLEALITY = 27,
	FATALITY_MECH_LASER = 28,
	FATALITY_GRENADALITY = 30,			// granatomet (GranatometBullet passes 30)
	FATALITY_POISONALITY = 31,			// acid gun
	FATALITY_MONSTRALITY = 32,
	FATALITY_MECH_SHOCK_PULSE = 33,		// icegun
	// The mini laser shares the laser's scene and achievement; its own group has no fatality.
	FATALITY_MECH_SAW = 34,

	FATALITY_FIRE = (int)WEAPON.FIRE,
	FATALITY_MECH_SHOCK = (int)WEAPON.ICE,
	FATALITY_GAS = (int)WEAPON.ACID,
	FATALITY_LIGHTNALITY = (int)WEAPON.ELECTRIC,
	// A crash into a wall, with WallManager.fakeWall as the weapon.
	FATALITY_WALL = (int)WEAPON.WALL
}
