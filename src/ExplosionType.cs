 
 /// <summary>
 /// Names the two explosion kinds, MINE_WALL and MINE_CENTER, that code selects between.
 /// </summary>
 public enum ExplosionType{
	MINE_WALL,
	MINE_CENTER
 }
