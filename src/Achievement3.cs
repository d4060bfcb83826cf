/*
 * Tracks a streak of mine explosions; Update copies the static count into progress and completes
 * at three, and Init zeroes the count.
 */
using UnityEngine;

public class Achievement3 : BaseAchievement{

	public Achievement3(){
	}
	
	public override void Init(){
		m_minesExploded = 0;
		m_curProgress = 0;
		m_maxProgress = 3;
	}
	
	public override void Update(){
		m_curProgress = m_minesExploded;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_minesExploded ++;
	}
	
	public override void OnWeaponAttack(int type)
	{
		if(type == (int)WEAPON.WALL)
		{
		}
		else if(type == 0)
		{
		}
		else
		{
			// Any weapon type other than WALL or 0 ends the streak, so the three explosions must
			// come without such an attack between them.
			m_minesExploded = 0;
		}
	}
	
	private static int m_minesExploded = 0;
}
