 
 /// <summary>
 /// The two states the program switches between: a running game or the menu.
 /// </summary>
 public enum GAME_STATE {
	GAME,
	MENU
 }
