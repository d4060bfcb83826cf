/*
 * Three achievement trackers: two one-shot flags that open Steam achievements 34 and 20 through
 * GameSave when first reported, and a counter that completes after five Progress calls.
 */
using UnityEngine;

public class Achievement8 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement8(){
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
	/// Sets the flag and opens Steam achievement 34 only if GameSave reports it not yet open; the
	/// next Update then shows full progress.
	/// </summary>
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(34)){
			GameSave.OpenSteamAchievement(34, 0, 0);
		}
	}
}
public class Achievement80 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement80(){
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
		if(!GameSave.IsSteamAchievementOpened(20)){
			GameSave.OpenSteamAchievement(20, 0, 0);
		}
	}
}

public class Achievement9 : BaseAchievement{
	
	private static int m_bolts = 0;
	
	public Achievement9(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_bolts = 0;
	}
	
	public override void Update(){
		// Progress is the raw count, so it can go above five; completion is set at five or more.
		m_curProgress = m_bolts;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A crossbow bolt stuck in a living part.
	/// </summary>
	public static void Progress(){
		m_bolts ++;
	}
}
