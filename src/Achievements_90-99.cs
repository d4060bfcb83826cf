using UnityEngine;
using System.Collections.Generic;

public class Achievement90 : BaseAchievement{
	
	private static List<GameObject> m_stakes = new List<GameObject>();
	
	public Achievement90(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_stakes.Clear();
	}
	
	public override void Update(){
		m_curProgress = m_stakes.Count;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Each stake counts once, however often it pierces the ragdoll.
	/// </summary>
	public static void Progress(GameObject stake){
		if(!m_stakes.Contains(stake)){
			m_stakes.Add(stake);
		}
	}
}

public class Achievement91 : BaseAchievement{
	
	private float m_time = 0;
	
	public Achievement91(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_time = 0;
	}
	
	/// <summary>
	/// Round time while the ragdoll is pinned on a stake; it must run past five seconds in one go,
	/// so a release or a new ragdoll starts it over.
	/// </summary>
	public override void Update(){
		Ragdoll ragdoll = Game.instance.GetRagdoll();
		if(ragdoll && ragdoll.isOnStake && Game.state == "play"){
			m_time += Time.deltaTime;
		}
		else{
			m_time = 0;
		}
		
		m_curProgress = m_time;
		
		if(m_curProgress > m_maxProgress){
			m_completed = true;
		}
	}
}

public class Achievement92 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement92(){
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
	/// Stake fatality. Opens store achievement 23 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(23)){
			GameSave.OpenSteamAchievement(23, 0, 0);
		}
	}
}

public class Achievement93 : BaseAchievement{
	
	private static float m_prc = 0;
	
	public Achievement93(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_prc = 0;
	}
	
	/// <summary>
	/// Completes once every part of the ragdoll has been in acid at the same time.
	/// </summary>
	public override void Update(){
		m_curProgress = m_prc;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// prc is the share of parts in acid (0 to 1) when one more part starts burning; the highest
	/// share reached is kept.
	/// </summary>
	public static void Progress(float prc){
		if(prc > m_prc){
			m_prc = prc;
		}
	}
}

public class Achievement94 : BaseAchievement{
	
	private static int m_drops = 0;
	
	public Achievement94(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_drops = 0;
	}
	
	public override void Update(){
		m_curProgress = m_drops;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// An acid drop splashed on the ragdoll.
	/// </summary>
	public static void Progress(){
		m_drops ++;
	}
}

public class Achievement95 : BaseAchievement{
	
	private static int m_parts = 0;
	
	public Achievement95(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_parts = 0;
	}
	
	public override void Update(){
		m_curProgress = m_parts;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A part died while in acid.
	/// </summary>
	public static void Progress(){
		m_parts ++;
	}
}

public class Achievement96 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement96(){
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
	/// Poison or gas fatality. Opens store achievement 24 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(24)){
			GameSave.OpenSteamAchievement(24, 0, 0);
		}
	}
}

public class Achievement97 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement97(){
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
	/// Spikes rose under the ragdoll.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement98 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement98(){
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
	/// Spikes retracted with their last ammo spent.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement99 : BaseAchievement{
	
	private const float MAX_TIME_OFFSET = 3;
	
	public Achievement99(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		
		m_activations.Clear();
	}
	
	/// <summary>
	/// Counts the spike activations of the last three seconds; five of them complete it.
	/// </summary>
	public override void Update(){
		int num = 0;
		for(int x = 0; x < m_activations.Count; x++){
			if(m_activations[x] + MAX_TIME_OFFSET > Time.time){
				num ++;
			}
		}
		
		m_curProgress = num;
		
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the newest five times are kept, the oldest dropped first.
	/// </summary>
	public static void AddActivation(float time){
		m_activations.Add(time);
		
		if(m_activations.Count > 5){
			m_activations.RemoveAt(0);
		}
	}
	
	private static List<float> m_activations = new List<float>();
}
