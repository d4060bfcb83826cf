using UnityEngine;

public class Achievement1 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement1(){
	}
	
	/// <summary>
	/// m_done is not cleared here: Mine.Place reports the mine before it shows the panels, and
	/// showing them creates this achievement, so clearing would drop that first mine.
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
	
	public static void MinePlaced(){
		m_done = true;
	}
}
