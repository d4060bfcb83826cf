using UnityEngine;

public class Achievement10 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement10(){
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
	/// A crossbow bolt that had gone through a teleport stuck in a living part.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement11 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement11(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 500;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Damage dealt by crossbow bolts.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement12 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement12(){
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
	/// Crossbow fatality. Opens store achievement 31 only if it is not already open.
	/// </summary>
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(31)){
			GameSave.OpenSteamAchievement(31, 0, 0);
		}
	}
}

public class Achievement13 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement13(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 500;
		m_damage = 0;
	}
	
	public override void Update(){
		m_curProgress = m_damage;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Damage dealt by shock bullets.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement14 : BaseAchievement{
	
	private static float m_time = 0;
	private static bool m_active = false;
	
	public Achievement14(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// Time counts during a round from the first minigun hit until the ragdoll touches a wall or a
	/// saw, and must run past five seconds in one go.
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
	/// Called on every minigun hit; a run already going keeps its time.
	/// </summary>
	public static void Start(){
		m_active = true;
	}
	
	public static void Stop(){
		m_active = false;
		m_time = 0;
	}
}

public class Achievement15 : BaseAchievement{
	
	private static int m_blasts = 0;
	
	public Achievement15(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_blasts = 0;
	}
	
	public override void Update(){
		m_curProgress = m_blasts;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_blasts ++;
	}
}

public class Achievement16 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement16(){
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
	/// Bullet fatality. Opens store achievement 32 only if it is not already open.
	/// </summary>
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(32)){
			GameSave.OpenSteamAchievement(32, 0, 0);
		}
	}
}

public class Achievement17 : BaseAchievement{
	
	private static bool m_lWall = false;
	private static bool m_rWall = false;
	
	public Achievement17(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2;
		
		m_lWall = false;
		m_rWall = false;
	}
	
	/// <summary>
	/// One point per wall whose cannon has hit the ragdoll since it last touched a wall.
	/// </summary>
	public override void Update(){
		m_curProgress = 0;
		
		if(m_lWall){ m_curProgress ++; }
		if(m_rWall){ m_curProgress ++; }
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Placement 2 is the left wall, 3 the right wall; other values change nothing.
	/// </summary>
	public static void Progress(int placement){
		if(placement == 2){ m_lWall = true; }
		if(placement == 3){ m_rWall = true; }
	}
	
	public static void Reset(){
		m_lWall = false;
		m_rWall = false;
	}
}

public class Achievement18 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement18(){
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
	/// The ragdoll entered a teleport placed on the ceiling.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement19 : BaseAchievement{
	
	private static int m_shots = 0;
	
	public Achievement19(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_shots = 0;
	}
	
	public override void Update(){
		m_curProgress = m_shots;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A cannon shot hit the ragdoll.
	/// </summary>
	public static void Progress(){
		m_shots ++;
	}
}
