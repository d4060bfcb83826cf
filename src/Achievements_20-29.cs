using UnityEngine;

public class Achievement20 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement20(){
	}
	
	/// <summary>
	/// m_done is not cleared here, so completion persists across Init.
	/// </summary>
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
	}
	
	public override void Update(){
		if(m_done){
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	/// <summary>
	/// Plasma (cannon) fatality. Opens store achievement 33 only if it is not already open.
	/// </summary>
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(33)){
			GameSave.OpenSteamAchievement(33, 0, 0);
		}
	}
}

public class Achievement21 : BaseAchievement{
	
	private static int m_hits = 0;
	
	public Achievement21(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_hits = 0;
	}
	
	public override void Update(){
		m_curProgress = m_hits;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// An axe hit the ragdoll.
	/// </summary>
	public static void Progress(){
		m_hits ++;
	}
}

public class Achievement22 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement22(){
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
	/// The head died from a REINDEER blade.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement23 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement23(){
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
	/// Damage dealt by axes.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement24 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement24(){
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
	/// Blade fatality. Opens store achievement 35 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(35)){
			GameSave.OpenSteamAchievement(35, 0, 0);
		}
	}
}

public class Achievement25 : BaseAchievement{
	
	private static float m_time = 0;
	
	public Achievement25(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_time = 0;
	}
	
	/// <summary>
	/// Round time since the ragdoll last hit a wall; it must run past ten seconds in one go.
	/// </summary>
	public override void Update(){
		if(Game.state == "play"){
			m_time += Time.deltaTime;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the first panel gets GameStart instead of Init at a round start.
	/// </summary>
	public override void GameStart(){
		m_time = 0;
	}
	
	public static void Stop(){
		m_time = 0;
	}
}

public class Achievement26 : BaseAchievement{
	
	private static float m_time = 0;
	
	public Achievement26(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 20;
		m_time = 0;
	}
	
	/// <summary>
	/// Round time since the ragdoll last went through a teleport; it must run past twenty seconds
	/// in one go.
	/// </summary>
	public override void Update(){
		if(Game.state == "play"){
			m_time += Time.deltaTime;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the first panel gets GameStart instead of Init at a round start.
	/// </summary>
	public override void GameStart(){
		m_time = 0;
	}
	
	public static void Reset(){
		m_time = 0;
	}
}

public class Achievement27 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement27(){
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
	/// Damage dealt by saws.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement28 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement28(){
	}
	
	/// <summary>
	/// m_done is not cleared here, so completion persists across Init.
	/// </summary>
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
	}
	
	public override void Update(){
		if(m_done){
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	/// <summary>
	/// Saw fatality. Opens store achievement 37 only if it is not already open.
	/// </summary>
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(37)){
			GameSave.OpenSteamAchievement(37, 0, 0);
		}
	}
}

public class Achievement29 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement29(){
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
	/// A teleportation of the ragdoll has been carried out.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}
