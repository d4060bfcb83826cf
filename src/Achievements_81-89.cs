using UnityEngine;
using System.Collections.Generic;

public class Achievement81 : BaseAchievement{
	
	private static float m_time = 0;
	private static bool m_active = false;
	
	public Achievement81(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// Time counts during a round from the first laser switched on until the ragdoll hits a wall,
	/// and must run past five seconds in one go.
	/// </summary>
	public override void Update(){
		if(m_active && Game.state == "play"){
			m_time += Time.deltaTime;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the first panel gets GameStart instead of Init at a round start, so a run left from the
	/// last round is dropped here.
	/// </summary>
	public override void GameStart(){
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// Called each time a laser switches on; a run already going keeps its time.
	/// </summary>
	public static void Start(){
		m_active = true;
	}
	
	public static void Stop(){
		m_active = false;
		m_time = 0;
	}
}

public class Achievement82 : BaseAchievement{
	
	// One entry per laser firing now, holding its placement.
	private static List<int> m_lasers = new List<int>();
	
	public Achievement82(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_lasers.Clear();
	}
	
	/// <summary>
	/// Counts the different placements among the lasers firing at this moment, so several lasers
	/// on one side count once.
	/// </summary>
	public override void Update(){
		int sides = 0;
		for(int x = 0; x < m_lasers.Count; x++){
			if(m_lasers.IndexOf(m_lasers[x]) == x){
				sides ++;
			}
		}
		
		m_curProgress = sides;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the first panel gets GameStart instead of Init at a round start.
	/// </summary>
	public override void GameStart(){
		m_lasers.Clear();
	}
	
	public static void AddLaser(int placement){
		m_lasers.Add(placement);
	}
	
	/// <summary>
	/// Removes one laser of that placement; a placement not in the list changes nothing.
	/// </summary>
	public static void RemoveLaser(int placement){
		m_lasers.Remove(placement);
	}
}

public class Achievement83 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement83(){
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
	/// Damage dealt by laser beams.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement84 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement84(){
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
	/// Laser fatality. Opens store achievement 21 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(21)){
			GameSave.OpenSteamAchievement(21, 0, 0);
		}
	}
}

public class Achievement85 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement85(){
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
	/// A spring pushed the ragdoll while it was in the death ray.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement86 : BaseAchievement{
	
	private static float m_time = 0;
	private static bool m_active = false;
	
	public Achievement86(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// Time counts during a round while a death ray holds the ragdoll, and must run past five seconds
	/// in one go.
	/// </summary>
	public override void Update(){
		if(m_active && Game.state == "play"){
			m_time += Time.deltaTime;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the first panel gets GameStart instead of Init at a round start, so a run left from the
	/// last round is dropped here.
	/// </summary>
	public override void GameStart(){
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// A death ray caught the ragdoll.
	/// </summary>
	public static void Start(){
		m_active = true;
	}
	
	public static void Stop(){
		m_active = false;
		m_time = 0;
	}
}

public class Achievement87 : BaseAchievement{
	
	private static int m_lasersOn = 0;
	
	public Achievement87(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_lasersOn = 0;
	}
	
	public override void Update(){
		m_curProgress = m_lasersOn;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void LaserOn(){
		m_lasersOn ++;
	}
}

public class Achievement88 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement88(){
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
	/// Minigun fatality. Opens store achievement 22 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(22)){
			GameSave.OpenSteamAchievement(22, 0, 0);
		}
	}
}

public class Achievement89 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement89(){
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
	/// A stake hit the ragdoll while it hung on a hook.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}
