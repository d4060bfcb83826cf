using UnityEngine;

public class Achievement110 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement110(){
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
	/// Damage counts only while the ragdoll floats in zero gravity. Calls with no ragdoll are
	/// ignored.
	/// </summary>
	public static void Progress(float dmg){
		Ragdoll ragdoll = Game.instance.GetRagdoll();
		
		if(ragdoll && ragdoll.GetInZeroG()){
			m_damage += dmg;
		}
	}
}

public class Achievement111 : BaseAchievement{
	
	private static int m_endings = 0;
	
	public Achievement111(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_endings = 0;
	}
	
	public override void Update(){
		m_curProgress = m_endings;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Zero gravity has worn off completely (the last overlapping activation ended).
	/// </summary>
	public static void Stop(){
		m_endings ++;
	}
}

public class Achievement112 : BaseAchievement{
	
	private static float m_time = 0;
	private static bool m_active = false;
	
	public Achievement112(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// Time in zero gravity during a round; overlapping activations keep it going, and it must run
	/// past five seconds in one go.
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
	
	public static void Start(){
		m_active = true;
	}
	
	public static void Stop(){
		m_active = false;
		m_time = 0;
	}
}

public class Achievement113 : BaseAchievement{
	
	private static float m_time = 0;
	private static bool m_active = false;
	
	public Achievement113(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_active = false;
		m_time = 0;
	}
	
	/// <summary>
	/// Time frozen during a round; a new freeze before any part thaws keeps it going, and it must
	/// run past ten seconds in one go.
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
	
	public static void Start(){
		m_active = true;
	}
	
	/// <summary>
	/// Called when any part thaws.
	/// </summary>
	public static void Stop(){
		m_active = false;
		m_time = 0;
	}
}

public class Achievement114 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement114(){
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
	/// Damage taken while the ragdoll is frozen.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement115 : BaseAchievement{
	
	private static int m_parts = 0;
	
	public Achievement115(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_parts = 0;
	}
	
	public override void Update(){
		m_curProgress = m_parts;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A part died while frozen.
	/// </summary>
	public static void Progress(){
		m_parts ++;
	}
}

public class Achievement116 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement116(){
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
	/// Freeze fatality. Opens store achievement 27 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(27)){
			GameSave.OpenSteamAchievement(27, 0, 0);
		}
	}
}

public class Achievement117 : BaseAchievement{
	
	private static int m_bounces = 0;
	
	public Achievement117(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_bounces = 0;
	}
	
	public override void Update(){
		m_curProgress = m_bounces;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A grenade bounced off something that is not the ragdoll.
	/// </summary>
	public static void Progress(){
		m_bounces ++;
	}
}

public class Achievement118 : BaseAchievement{
	
	private static int m_hits = 0;
	
	public Achievement118(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_hits = 0;
	}
	
	public override void Update(){
		m_curProgress = m_hits;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A grenade exploded on the ragdoll.
	/// </summary>
	public static void Progress(){
		m_hits ++;
	}
}

public class Achievement119 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement119(){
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
	/// A grenade hit the ragdoll right after bouncing off an axe blade.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}
