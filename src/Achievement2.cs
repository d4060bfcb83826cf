/*
 * Counts exploded mines in a static counter that MineExploded raises from anywhere; Init zeroes it
 * and Update completes once two have exploded.
 */
using UnityEngine;

public class Achievement2 : BaseAchievement{
	
	public Achievement2(){
	}
	
	public override void Init(){
		m_minesExploded = 0;
		m_curProgress = 0;
		m_maxProgress = 2;
	}
	
	public override void Update(){
		m_curProgress = m_minesExploded;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void MineExploded(){
		m_minesExploded ++;
	}
	
	private static int m_minesExploded = 0;
}
