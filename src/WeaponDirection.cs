 
 /// <summary>
 /// Four directions used by weapons: left, right, top and bottom.
 /// </summary>
 public enum WeaponDirection {
	Left,
	Right,
	Top,
	Bottom
 }
