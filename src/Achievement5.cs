/*
 * Counts spring jumps through static Progress; Update mirrors the count into progress and
 * completes at five, and Init zeroes it.
 */
using UnityEngine;

public class Achievement5 : BaseAchievement{
	
	public Achievement5(){
	}
	
	public override void Init(){
		m_springJumps = 0;
		m_curProgress = 0;
		m_maxProgress = 5;
	}
	
	public override void Update(){
		m_curProgress = m_springJumps;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_springJumps ++;
	}
	
	private static int m_springJumps = 0;
}
