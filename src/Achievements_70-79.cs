/*
 * Achievement trackers fed from gameplay through static methods; each one reads its static state
 * into m_curProgress in Update. They include a fire-and-cold check that remembers which water
 * objects were used, a step sequence, a continuous timer that Stop resets, and counters and damage
 * totals.
 */
using UnityEngine;

public class Achievement70 : BaseAchievement{

	private static bool m_cold;
	private static bool m_fire = false;
	
	/// <summary>
	/// The water objects already credited, so one object cannot earn both effects.
	/// </summary>
	private static GameObject m_fireWater;
	private static GameObject m_iceWater;
	
	public Achievement70(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2;
		
		m_cold = false;
		m_fire = false;
		
		m_fireWater = null;
		m_iceWater = null;
	}
	
	public override void Update(){
		
		m_curProgress = 0;
		
		if(m_fire){ m_curProgress ++; }
		if(m_cold){ m_curProgress ++; }
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A water object already credited for cold is refused, and reporting the same object again
	/// changes nothing. Example: after TrigerCold(A), TrigerFire(A) is ignored, while TrigerFire(B)
	/// completes the pair.
	/// </summary>
	public static void TrigerFire(GameObject water){
		if(m_fireWater != water && water != m_iceWater){
			m_fire = true;
			m_fireWater = water;
		}
	}
	
	public static void TrigerCold(GameObject water){
		if(m_iceWater != water && water != m_fireWater){
			m_cold = true;
			m_iceWater = water;
		}
	}
}

public class Achievement71 : BaseAchievement{
	
	private static int m_progres = 0;
	
	public Achievement71(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 8;
		m_progres = 0;
	}
	
	public override void Update(){
		m_curProgress = m_progres;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Each call adds one toward eight.
	/// </summary>
	public static void Progress(){
		m_progres ++;
	}
	
}
public class Achievement72 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement72(){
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
	/// Opens Steam achievement 18 on every call, with no check of whether it is already open, and
	/// writes a log line.
	/// </summary>
	public static void Progress(){
		m_done = true;
		
		GameSave.OpenSteamAchievement(18, 0, 0);
		
		Debug.Log("GameSave.A_Piranhality!!!");
	}
}

public class Achievement73 : BaseAchievement{
	
	private static int m_progres = 0;
	
	public Achievement73(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 7;
		m_progres = 0;
	}
	
	public override void Update(){
		m_curProgress = m_progres;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		// Each call adds one toward seven.
		m_progres ++;
	}
}

public class Achievement74 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement74(){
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

public class Achievement75 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement75(){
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

public class Achievement76 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement76(){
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
		if(!GameSave.IsSteamAchievementOpened(19)){
			GameSave.OpenSteamAchievement(19, 0, 0);
		}
	}
}

public class Achievement77 : BaseAchievement{
	
	private static float m_time = 0;
	/// <summary>
	/// Gates the timer; only Start and Stop change it.
	/// </summary>
	private static bool m_active = false;
	
	public Achievement77(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 30;
		m_time = 0;
	}
	
	/// <summary>
	/// Progress updates only while the timer is active. Because Stop zeroes the time, completion
	/// needs one unbroken active stretch of more than 30 seconds.
	/// </summary>
	public override void Update(){
		
		if(m_active){
			m_time += Time.deltaTime;
			m_curProgress = m_time;
		}
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Start(){
		m_active = true;
	}
	
	public static void Stop(){
		m_active = false;
		m_time = 0;
	}
}

public class Achievement78 : BaseAchievement{
	
	private static bool m_disco = false;
	/// <summary>
	/// Step in a three-step chain: 0 at first, 1 after the teleport id, 2 after type 29, and 3
	/// after type 27.
	/// </summary>
	private static int m_status = 0;
	
	public Achievement78(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 4;
		
		m_disco = false;
		m_status = 0;
	}
	
	public override void Update(){
		
		// Progress is the step plus one for disco, so reaching 4 needs the full chain and the
		// disco trigger, in either order.
		m_curProgress = m_status;
		if(m_disco){ m_curProgress ++; }
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(int weaponType){
		
		// Only the type expected at the current step advances it. Other types are ignored without
		// a reset, and step 3 is final.
		if(m_status == 0 && weaponType == BuildingGUI.TELEPORT_ID){ m_status = 1; }
		else if(m_status == 1 && weaponType == 29){ m_status = 2; }
		else if(m_status == 2 && weaponType == 27){ m_status = 3; }
	}
	
	public static void TrigerDisco(){
		m_disco = true;
	}
}

public class Achievement79 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement79(){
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
	/// Running damage sum since Init; completes at 500 or more.
	/// </summary>
	public static void Progress(float dmg){
		m_damage += dmg;
	}
}
