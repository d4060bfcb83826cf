using UnityEngine;

public class Achievement100 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement100(){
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
	/// Spike fatality. Opens store achievement 25 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(25)){
			GameSave.OpenSteamAchievement(25, 0, 0);
		}
	}
}

public class Achievement101 : BaseAchievement{
	
	private static int m_burns = 0;
	
	public Achievement101(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 10;
		m_burns = 0;
	}
	
	public override void Update(){
		m_curProgress = m_burns;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A mini laser beam burned the ragdoll.
	/// </summary>
	public static void Progress(){
		m_burns ++;
	}
}

public class Achievement102 : BaseAchievement{
	
	private static float m_ratio = 0;
	
	public Achievement102(){
	}
	
	/// <summary>
	/// Part damage is capped at the part's health and the last body parts survive the kill, so the
	/// ratio stays below 1; the goal is 90 % of the ragdoll's total health.
	/// </summary>
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 0.9f;
		m_ratio = 0;
	}
	
	public override void Update(){
		m_curProgress = m_ratio;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// ratio is the ragdoll's total damage over its total max health after a hit; the highest value
	/// reached is kept.
	/// </summary>
	public static void Progress(float ratio){
		if(ratio > m_ratio){
			m_ratio = ratio;
		}
	}
}

public class Achievement103 : BaseAchievement{
	
	private static int m_minilasers = 0;
	
	public Achievement103(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 1;
		m_minilasers = 0;
	}
	
	public override void Update(){
		m_curProgress = m_minilasers;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// A mini-laser pair with an end on the block went into play.
	/// </summary>
	public static void IncMinilasersCount(){
		m_minilasers ++;
	}
}

public class Achievement104 : BaseAchievement{
	
	private static int m_pairs = 0;
	
	public Achievement104(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 3;
		m_pairs = 0;
	}
	
	public override void Update(){
		m_curProgress = m_pairs;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// Only the first panel gets GameStart instead of Init at a round start, so only the pairs of
	/// this round count.
	/// </summary>
	public override void GameStart(){
		m_pairs = 0;
	}
	
	/// <summary>
	/// A mini laser pair went into play at the round start.
	/// </summary>
	public static void AddPair(){
		m_pairs ++;
	}
}

public class Achievement105 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement105(){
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
	/// An icegun froze the monster.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement106 : BaseAchievement{
	
	private static int m_bites = 0;
	
	public Achievement106(){
	}
	
	public override void Init(){
		m_curProgress = 0;
		m_maxProgress = 5;
		m_bites = 0;
	}
	
	public override void Update(){
		m_curProgress = m_bites;
		if(m_curProgress >= m_maxProgress){
			m_completed = true;
		}
	}
	
	/// <summary>
	/// The monster bit the ragdoll.
	/// </summary>
	public static void Progress(){
		m_bites ++;
	}
}

public class Achievement107 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement107(){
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
	/// The monster jumped through a teleport.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}

public class Achievement108 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement108(){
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
	/// Monster fatality. Opens store achievement 26 only if it is not already open.
	/// </summary>
	public static void Progress(){
		m_done = true;
		if(!GameSave.IsSteamAchievementOpened(26)){
			GameSave.OpenSteamAchievement(26, 0, 0);
		}
	}
}

public class Achievement109 : BaseAchievement{
	
	private static bool m_done;
	
	public Achievement109(){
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
	/// A zero-gravity weapon was set off.
	/// </summary>
	public static void Progress(){
		m_done = true;
	}
}
