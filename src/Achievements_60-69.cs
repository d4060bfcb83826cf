/*
 * Achievement trackers of two kinds. Counters are incremented by static Progress, and Update
 * compares them with a target. One-shot flags are turned into full progress by Update. Some
 * one-shot reports also open a numbered Steam achievement through GameSave, after first checking
 * whether it is already open.
 */
using UnityEngine;

public class Achievement60 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement60(){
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
	/// Steam achievement 15 is opened only when GameSave reports it not yet open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(15)){
			GameSave.OpenSteamAchievement(15, 0, 0);
		}
	}
}

public class Achievement61 : BaseAchievement{
	
	private static int m_progress;
	
	public Achievement61(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_progress = 0;
	}
	
	public override void Update(){
		m_curProgress = m_progress;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Each call adds one; Update completes at five or more.
	/// </summary>
	public static void Progress(){
		m_progress ++;
	}
}

public class Achievement62 : BaseAchievement{
	
	private static int m_progres = 0;
	
	public Achievement62(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_progres = 0;
	}
	
	/// <summary>
	/// Completes after three Progress calls since Init; extra calls push progress past the target.
	/// </summary>
	public override void Update(){
		m_curProgress = m_progres;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_progres ++;
	}
}

public class Achievement63 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement63(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_done = false;
	}
	
	/// <summary>
	/// Progress from the flag is all-or-nothing: 0 until the event is reported, then the target of
	/// 1.
	/// </summary>
	public override void Update(){
		if(m_done){
			m_completed = true;
			m_curProgress = m_maxProgress;
		}
	}
	
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement64 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement64(){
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
		// Steam achievement 16 is opened only if it is not already open.
		if(!GameSave.IsSteamAchievementOpened(16)){
			GameSave.OpenSteamAchievement(16, 0, 0);
		}
	}
}

public class Achievement65 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement65(){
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
	}
}

public class Achievement66 : BaseAchievement{
	
	private static int m_progres = 0;
	
	public Achievement66(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_progres = 0;
	}
	
	/// <summary>
	/// Completes after ten Progress calls since Init.
	/// </summary>
	public override void Update(){
		m_curProgress = m_progres;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_progres ++;
	}
}

public class Achievement67 : BaseAchievement{
	
	private static int m_progres = 0;
	
	public Achievement67(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 12;
		m_progres = 0;
	}
	
	/// <summary>
	/// Completes after twelve Progress calls since Init.
	/// </summary>
	public override void Update(){
		m_curProgress = m_progres;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	public static void Progress(){
		m_progres ++;
	}
}

public class Achievement68 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement68(){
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
		if(!GameSave.IsSteamAchievementOpened(17)){
			GameSave.OpenSteamAchievement(17, 0, 0);
		}
	}
}

public class Achievement69 : BaseAchievement{
	
	/// <summary>
	/// Holds the last reported value, not a sum.
	/// </summary>
	private static float m_progress = 0;
	
	public Achievement69(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_progress = 0;
	}
	
	public override void Update(){
		m_curProgress = m_progress;
		// This is an exact float comparison, so only a reported value of exactly 1 completes; 0.99
		// or 1.5 do not.
		if(m_curProgress == m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Overwrites instead of adding, so the latest call decides the progress.
	/// </summary>
	public static void Progress(float val){
		m_progress = val;
	}
}
