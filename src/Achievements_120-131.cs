/*
 * Twelve achievements keep their progress in static fields, so game code reports events through
 * static calls without holding a panel instance. Each Init resets that static state, and each
 * Update copies it into m_curProgress and sets m_completed once the goal is met. One-shot flags
 * (120, 129, 130) jump straight to the goal. Damage totals (121 to 127) accumulate, while 128 and
 * 131 keep only the best value reported. The grenade and block fatalities also open a store
 * achievement.
 */
using UnityEngine;

public class Achievement120 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement120(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_done = false;
	}
	
	public override void Update(){
		if(m_done){
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	/// <summary>
	/// Grenade fatality. Opens store achievement 28 only if it is not already open.
	/// </summary>
	public static void Progress(){
		// The flag is set before the store check, so this panel completes even when store
		// achievement 28 was already open; the check only keeps it from being opened twice.
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(28)){
			GameSave.OpenSteamAchievement(28, 0, 0);
		}
	}
}

public class Achievement121 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement121(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1000;
		m_damage = 0;
	}
	
	public override void Update(){
		// Progress is not clamped: a 1200 total against the 1000 goal shows 1200 as m_curProgress.
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Every damage the ragdoll takes. 121 to 127 share this call and differ only in the goal.
	/// </summary>
	public static void Progress(float dmg){
		// The total only grows between Init calls; a hit reported here counts toward every goal of
		// 121 to 127 in the same call chain.
		m_damage += dmg;
	}
}

public class Achievement122 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement122(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		// Goals climb 1000, 2000, 3500, 5000, 7000, 9000, 11000 across 121 to 127; a 2500 total
		// completes 121 and 122 but leaves 123 at 2500 of 3500.
		m_maxProgress = 2000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement123 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement123(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3500;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement124 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement124(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement125 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement125(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 7000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement126 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement126(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 9000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement127 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement127(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 11000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement128 : BaseAchievement{
	
	private static int m_weapons = 0;
	
	public Achievement128(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_weapons = 0;
	}
	
	public override void Update(){
		// The int count is widened to the float progress field; three weapons at once reach the
		// goal of 3.
		m_curProgress = m_weapons;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// count is the number of weapons in the room after one was put on a cell; the highest number
	/// reached is kept.
	/// </summary>
	public static void Progress(int count){
		// Only a new high replaces the stored count: reports of 2, 3, then 1 leave 3, so removing
		// weapons never lowers progress.
		if(count > m_weapons){
			m_weapons = count;
		}
	}
}

public class Achievement129 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement129(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_done = false;
	}
	
	public override void Update(){
		if(m_done){
			// Progress goes from 0 straight to 1; there are no partial steps.
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	/// <summary>
	/// Any fatality started.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement130 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement130(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_done = false;
	}
	
	public override void Update(){
		if(m_done){
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	/// <summary>
	/// Block (constructed wall) fatality. Opens store achievement 29 only if it is not already open.
	/// </summary>
	public static void Progress(){
		// As with 120, the panel completes whether or not store achievement 29 was already open.
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(29)){
			GameSave.OpenSteamAchievement(29, 0, 0);
		}
	}
}

public class Achievement131 : BaseAchievement{
	
	private static float m_damage = 0;
	
	public Achievement131(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// damage is the total the ragdoll took in the round that just ended; the best round is kept.
	/// </summary>
	public static void Progress(float damage){
		// Rounds are not summed: rounds of 800 then 600 keep 800, so the goal needs 1000 taken
		// within a single round.
		if(damage > m_damage){
			m_damage = damage;
		}
	}
}
