/*
 * Records which of four surfaces something was placed on through static AddPlacement, and
 * completes once floor, both walls and roof are all set; Update recounts the flags on every call.
 */
using UnityEngine;

public class Achievement7 : BaseAchievement{
	
	private static bool m_lWall = false;
	private static bool m_rWall;
	private static bool m_floor;
	private static bool m_roof;
	
	public Achievement7(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 4;
		
		m_lWall = false;
		m_rWall = false;
		m_floor = false;
		m_roof = false;
	}
	
	public override void Update(){
		m_curProgress = 0;
		
		if(m_lWall){ m_curProgress ++; }
		if(m_rWall){ m_curProgress ++; }
		if(m_floor){ m_curProgress ++; }
		if(m_roof){ m_curProgress ++; }
		
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void AddPlacement(int type){

		// Types outside 1 to 4 match no case and are ignored, and repeating a type changes
		// nothing.
		switch(type){
			case 2: // left wall
				m_lWall = true;
				break;
			case 3: // right wall
				m_rWall = true;
				break;
			case 4: // roof
				m_roof = true;
				break;
			case 1: // floor
				m_floor = true;
				break;
		}
	}
}
