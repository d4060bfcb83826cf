/// <summary>
/// Four game speed settings: two slow ones, the default and one fast.
/// </summary>
public enum GameSpeed
{
	SLOW_0_25,
	SLOW_0_50,
	DEFAULT,
	FAST_2_00
}
