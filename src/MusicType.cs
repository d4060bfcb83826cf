 
 /// <summary>
 /// Which music plays: none, the menu music or the in-game music.
 /// </summary>
 public enum MusicType {
	NONE,
	MENU,
	GAME
 }
