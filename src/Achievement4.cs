/*
 * Complete sets a static flag and opens Steam achievement 36 if it is not yet open; the next
 * Update then reports full progress and completion.
 */
using UnityEngine;

public class Achievement4 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement4(){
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
	
	public static void Complete(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(36)){
			GameSave.OpenSteamAchievement(36, 0, 0);
		}
	}
}
