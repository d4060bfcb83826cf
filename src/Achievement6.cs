/*
 * Counts armed sequences toward three: an attack of type 1, 2 or 3 arms a trigger, and a following
 * type 26 attack adds one to the count and disarms the trigger.
 */
using UnityEngine;

public class Achievement6 : BaseAchievement{
	
	private static int m_counter;
	
	public Achievement6(){
	}
	
	public override void Init(){
		m_counter = 0;
		m_curProgress = 0;
		m_maxProgress = 3;
	}
	
	public override void Update(){
		m_curProgress = m_counter;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	private static bool m_springTriger = false;
	
	public override void OnWeaponAttack(int weaponType){
		
		if(weaponType == 1 || weaponType == 2 || weaponType == 3 || weaponType == 26 || weaponType == (int)WEAPON.WALL){
		}
		else{
			// Any other type except WALL breaks the streak; the trigger flag is left as it is
			// here.
			m_counter = 0;
		}
		
		if(m_springTriger && weaponType == 26){
			m_counter++;
			m_springTriger = false;
		}
		else if(!m_springTriger){
			if(weaponType == 1 || weaponType == 2 || weaponType == 3){
				m_springTriger = true;
			}
		}
	}
}
