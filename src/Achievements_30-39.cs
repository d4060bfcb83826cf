/*
 * Achievement trackers derived from BaseAchievement. Gameplay code reports events through static
 * methods that change static tallies. Init clears the tallies and sets the target in
 * m_maxProgress. Update is called repeatedly, derives m_curProgress and sets m_completed once the
 * target is met. Static tallies are shared by every instance of a class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievement30 : BaseAchievement{

	/// <summary>
	/// Window in seconds: an activation counts while its time plus this value is still later than
	/// Time.time.
	/// </summary>
	private const float MAX_TIME_OFFSET = 3;
	
	public Achievement30(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 8;
		
		m_activations.Clear();
	}
	
	/// <summary>
	/// Counts the activations from the last three seconds. AddActivation keeps at most eight, so
	/// reaching eight means all eight came within three seconds. Example: activations at 10.0 to
	/// 11.4, checked at 12.5, all count, because 10.0 + 3 = 13 &gt; 12.5.
	/// </summary>
	public override void Update(){
		int recentActivations = 0;
		for(int x = 0; x < m_activations.Count; x++){
			if(m_activations[x] + MAX_TIME_OFFSET > Time.time){
				recentActivations ++;
			}
		}
		
		m_curProgress = recentActivations;
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// The time passed in should be on the Time.time clock, since Update compares against it. The
	/// oldest entry is dropped as soon as a ninth arrives.
	/// </summary>
	public static void AddActivation(float time){
		m_activations.Add(time);
		
		if(m_activations.Count > 8){
			m_activations.RemoveAt(0);
		}
	}
	
	private static List<float> m_activations = new List<float>();
}

public class Achievement31 : BaseAchievement{
	
	public Achievement31(){
	}
	
	public override void Init(){
		m_teleports = 0;
		m_curProgress = 0;
		m_maxProgress = 2;
	}
	
	public override void Update(){
		m_curProgress = m_teleports;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_teleports ++;
	}
	
	/// <summary>
	/// Clears the teleport tally mid-run, so two teleports must happen without a Reset between
	/// them.
	/// </summary>
	public static void Reset(){
		m_teleports = 0;
	}
	
	private static int m_teleports = 0;
}

public class Achievement32 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement32(){
	}
	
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
	/// Sets the static flag and opens Steam achievement 9 unless it is already open; Update picks
	/// up the flag on its next call.
	/// </summary>
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(9)){
			GameSave.OpenSteamAchievement(9, 0, 0);
		}
	}
}

public class Achievement33 : BaseAchievement{
	
	private static bool m_done = false;
	
	public Achievement33(){
	}
	
	public override void Init(){
		m_done = false;
		m_curProgress = 0;
		m_maxProgress = 1;
	}
	
	/// <summary>
	/// After Progress, progress stays at 1 until Init clears the flag.
	/// </summary>
	public override void Update(){
		if(m_done){
			m_curProgress = 1;
		}
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement34 : BaseAchievement{
	
	private static bool m_minigun = false;
	private static bool m_firegun = false;
	private static bool m_gun = false;
	private static bool m_laser = false;
	
	public Achievement34(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 4;
		
		m_minigun = false;
		m_firegun = false;
		m_gun = false;
		m_laser = false;
	}
	
	public override void Update(){
		m_curProgress = 0;
		
		if(m_minigun){ m_curProgress ++; }
		if(m_firegun){ m_curProgress ++; }
		if(m_gun){ m_curProgress ++; }
		if(m_laser){ m_curProgress ++; }
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Each of four weapon types sets its own flag; repeats and other types change nothing, and
	/// Update needs all four flags set.
	/// </summary>
	public static void Progress(int weaponType){
		if(weaponType == 5) 	{ m_minigun = true; }
		if(weaponType == (int)WEAPON.FIREGUN) 	{ m_firegun = true; }
		if(weaponType == 6) 	{ m_gun = true; }
		if(weaponType == (int)WEAPON.LASER) 	{ m_laser = true; }
	}
}

public class Achievement35 : BaseAchievement{
	
	private static bool m_done = false;
	
	public Achievement35(){
	}
	
	public override void Init(){
		m_done = false;
		m_curProgress = 0;
		m_maxProgress = 1;
	}
	
	public override void Update(){
		if(m_done){
			m_curProgress = 1;
		}
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement36 : BaseAchievement{
	
	private static bool m_done = false;
	
	public Achievement36(){
	}
	
	public override void Init(){
		m_done = false;
		m_curProgress = 0;
		m_maxProgress = 1;
	}
	
	public override void Update(){
		if(m_done){
			m_curProgress = 1;
		}
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement37 : BaseAchievement{
	
	private static float m_damage;
	
	public Achievement37(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 500;
		m_damage = 0;
	}
	
	/// <summary>
	/// Unbounded running sum since Init; completes at 500.
	/// </summary>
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

public class Achievement38 : BaseAchievement{
	
	private static float m_damage;
	public List<float> m_damages = new List<float>();
	
	private float m_counter;
	
	public Achievement38(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2000;
		m_damage = 0;
		// Two zero buckets seed the window so RemoveAt(0) always has an element to drop. A later
		// Init call starts the window over.
		m_damages.Clear();
		m_damages.Add(0);
		m_damages.Add(0);
	}
	
	public override void Update(){
		m_counter += Time.deltaTime;
		
		// Subtracting one instead of zeroing keeps the overshoot: 0.98 plus a 0.05 frame gives
		// 1.03, which leaves 0.03. At most one bucket closes per Update.
		if(m_counter > 1){
			m_counter--;
			
			// Closing the open bucket and dropping the oldest keeps the list at two entries, so
			// progress covers the last two whole seconds plus the open one.
			m_damages.Add(m_damage);
			m_damage = 0;
			
			m_damages.RemoveAt(0);
		}
		
		m_curProgress = 0;
		
		for(int x = 0; x < m_damages.Count; x++){
			m_curProgress += m_damages[x];
		}
		
		m_curProgress += m_damage;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}

	public static void Progress(float dmg){
		m_damage += dmg;
	}
}

public class Achievement39 : BaseAchievement{
	
	private static int m_counter;
	
	public Achievement39(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 2;
		m_counter = 0;
	}
	
	public override void Update(){
		m_curProgress = m_counter;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}

	public static void Progress(){
		m_counter ++;
	}
}
