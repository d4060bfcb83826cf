/*
 * Achievement trackers on the same pattern: static methods called from gameplay change static
 * tallies, Init clears them and sets the target, and Update derives m_curProgress and m_completed.
 * Several one-shot classes also open a numbered Steam achievement through GameSave when they are
 * first reported.
 */
using UnityEngine;

public class Achievement51 : BaseAchievement{
	
	private static bool m_fireDamage;
	private static bool m_ligtingDamage;
	private static bool m_piranhaDamage;
	private static bool m_acidDamage;
	
	public Achievement51(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 4;
		
		m_fireDamage = false;
		m_ligtingDamage = false;
		m_piranhaDamage = false;
		m_acidDamage = false;
	}
	
	/// <summary>
	/// Progress is the number of flags set, rebuilt from zero on each call; completion needs all
	/// four.
	/// </summary>
	public override void Update(){
		m_curProgress = 0;
		
		if(m_fireDamage){ m_curProgress ++; }
		if(m_ligtingDamage){ m_curProgress ++; }
		if(m_piranhaDamage){ m_curProgress ++; }
		if(m_acidDamage){ m_curProgress ++; }
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}	
	
	/// <summary>
	/// Only attacks made while the ragdoll rides a rocket count. Each of the four weapon types sets
	/// a flag that stays set after the ride ends, until Init.
	/// </summary>
	public override void OnWeaponAttack(int weaponType){
		
		Ragdoll ragdoll = Game.instance.GetRagdoll();
		if(ragdoll){
			if(ragdoll.isOnRocket){
				if(weaponType == (int)WEAPON.FIREGUN){ m_fireDamage = true; }
				if(weaponType == (int)WEAPON.SHOCK){ m_ligtingDamage = true; }
				if(weaponType == 21){ m_piranhaDamage = true; }
				if(weaponType == (int)WEAPON.POISON){ m_acidDamage = true; }
			}
		}
	}
}

public class Achievement52 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement52(){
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
	/// Opens Steam achievement 13 only when it is not already open; the local flag is set either
	/// way.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(13)){
			GameSave.OpenSteamAchievement(13, 0, 0);
		}
	}
}

public class Achievement53 : BaseAchievement{
	
	private static float m_damage = 0;
	
	public Achievement53(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 750;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Adds every reported amount with no time window; completes at 750 or more.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement54 : BaseAchievement{
	
	private static float m_damage = 0;
	
	public Achievement54(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Unbounded running sum; completes at 2000 or more.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement55 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement55(){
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
	
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement56 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement56(){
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
	
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(14)){
			GameSave.OpenSteamAchievement(14, 0, 0);
		}
	}
}

public class Achievement57 : BaseAchievement{
	
	/// <summary>
	/// Seconds accumulated while started. Stop pauses the timer without clearing it, so separate
	/// runs add up until Init.
	/// </summary>
	private static float m_time = 0;
	private static bool m_started = false;
	
	public Achievement57(){
	}
	
	public override void Init(){
		m_started = false;
		m_time = 0;
		m_curProgress = 0;
		m_maxProgress = 7;
	}
	
	/// <summary>
	/// Time grows only while started, and completion needs strictly more than 7 seconds. For
	/// example, runs of 4 and 3.01 seconds add up to 7.01, which completes.
	/// </summary>
	public override void Update(){
		if(m_started){
			m_time += Time.deltaTime;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Starting twice has no extra effect, because the flag only gates accumulation in Update.
	/// </summary>
	public static void Start(){
		m_started = true;
	}
	
	public static void Stop(){
		m_started = false;
	}
}

public class Achievement58 : BaseAchievement{
	
	/// <summary>
	/// The same pause-and-resume timer as the previous class, but completion needs strictly more
	/// than 15 seconds.
	/// </summary>
	private static float m_time = 0;
	private static bool m_started = false;
	
	public Achievement58(){
	}
	
	public override void Init(){
		m_started = false;
		m_time = 0;
		m_curProgress = 0;
		m_maxProgress = 15;
	}
	
	public override void Update(){
		if(m_started){
			m_time += Time.deltaTime;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Start(){
		m_started = true;
	}
	
	public static void Stop(){
		m_started = false;
	}
}

public class Achievement59 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement59(){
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
	
	public static void Progress(){
		m_done = true;
	}
}
