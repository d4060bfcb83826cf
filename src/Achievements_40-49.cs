/*
 * Achievement trackers that keep static tallies fed by static methods, which Update reads into
 * m_curProgress. Several of them depend on the live ragdoll from Game.instance.GetRagdoll, either
 * when an event is reported or while Update runs. Some also react to OnWeaponAttack, which
 * receives a weapon type.
 */
using UnityEngine;

public class Achievement40 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement40(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2;
		
		m_done = false;
	}
	
	public override void Update(){
		if(m_done){
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	/// <summary>
	/// One call is enough, because Update jumps progress straight to the target of 2. Steam
	/// achievement 10 is opened on every call, with no check of whether it is already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		
		GameSave.OpenSteamAchievement(10, 0, 0);
	}
}

public class Achievement41 : BaseAchievement{
	
	public Achievement41(){
	}
	
	public override void Init(){
		m_distance = 0;
		
		m_curProgress = 0;
		m_maxProgress = 200;
	}
	
	public override void Update(){
		m_curProgress = m_distance;
		
		// Strictly more than 200 is needed; exactly 200 does not complete.
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(float dst){
		m_distance += dst;
	}
	
	private static float m_distance = 0;
}

public class Achievement42 : BaseAchievement{
	
	/// <summary>
	/// 0 means idle, 1 means the type 15 report has been made, and 2 means done.
	/// </summary>
	private static int m_status = 0;
	
	public Achievement42(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2;
		
		m_status = 0;
	}
	
	public override void Update(){
		m_curProgress = m_status;
		if(m_status >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(int weaponType){
		Ragdoll ragdoll = Game.instance.GetRagdoll();
		
		// The first step counts only when a ragdoll exists and is not on its hook, and only from
		// status 0.
		if(ragdoll && weaponType == 15 && m_status == 0 && !ragdoll.isOnHook){
			m_status = 1;
		}
	}
	
	/// <summary>
	/// A type 12 attack after step one finishes the sequence. Any type other than 15 and 12 drops
	/// the status back to 0. Type 12 at status 0, or type 15 here, leaves the status unchanged.
	/// </summary>
	public override void OnWeaponAttack(int weaponType){
		if(weaponType == 12 && m_status == 1){
			m_status = 2;
		}
		else if(weaponType != 15 && weaponType != 12){
			m_status = 0;
		}
	}
	
	public static void Reset(){
		m_status = 0;
	}
}

public class Achievement43 : BaseAchievement{
	
	private static int m_progres;
	
	public Achievement43(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_progres = 0;
	}
	
	public override void Update(){
		m_curProgress = m_progres;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_progres ++;
	}
}

public class Achievement44 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement44(){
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
		// Steam achievement 11 is opened only when GameSave reports it not yet open, so a repeat
		// call only sets the flag again.
		if(!GameSave.IsSteamAchievementOpened(11)){
			GameSave.OpenSteamAchievement(11, 0, 0);
		}
	}
}

public class Achievement45 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement45(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 4000;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}

	/// <summary>
	/// Damage counts only while a ragdoll exists and is inside a black hole; any other damage is
	/// dropped.
	/// </summary>
	public static void Progress(float dmg){
		Ragdoll ragdoll = Game.instance.GetRagdoll();
		
		if(ragdoll && ragdoll.IsInBlackhole()){
			m_damage += dmg;
		}
	}
}

public class Achievement46 : BaseAchievement{
	
	/// <summary>
	/// Seconds left during which a fire attack still counts; each FIREGUN attack refills this to
	/// 0.2.
	/// </summary>
	private static float m_onFire = 0;
	
	public Achievement46(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		
		m_onFire = 0;
	}
	
	/// <summary>
	/// All three conditions must hold in the same Update: the ragdoll is on the stake, it is in a
	/// black hole, and a fire attack came within the last 0.2 seconds. Without a ragdoll, progress
	/// stays at 0.
	/// </summary>
	public override void Update(){
		
		m_curProgress = 0;
		
		Ragdoll ragdoll = Game.instance.GetRagdoll();
		if(ragdoll){
			if(ragdoll.isOnStake){ m_curProgress ++; }
			if(ragdoll.IsInBlackhole()){ m_curProgress ++; }
			if(m_onFire > 0){ m_curProgress ++; }
		}
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
		
		// The decay runs after the check, so an attack just before this Update still counts in
		// this frame. The clamp keeps the value from going negative.
		m_onFire -= Time.deltaTime;
		if(m_onFire < 0){
			m_onFire = 0;
		}
	}
	
	public override void OnWeaponAttack(int type){
		if(type == (int)WEAPON.FIREGUN){
			m_onFire = 0.2f;
		}
	}
}

public class Achievement47 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement47(){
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

public class Achievement48 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement48(){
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
		if(!GameSave.IsSteamAchievementOpened(12)){
			GameSave.OpenSteamAchievement(12, 0, 0);
		}
	}
}

public class Achievement49 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement49(){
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

public class Achievement50 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement50(){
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
