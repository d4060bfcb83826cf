/// <summary>
/// Store achievement ids that have a name; the others are passed to GameSave as plain numbers
/// (0, 1, 4, 9-20, 30, 34, 36), so these two take ids none of them uses.
/// </summary>
public static class SteamAchievements
{
	// Total damage reached in one sandbox round (Ragdoll.Update).
	public const int I_DESTROYED_THE_RAGDOLL_20K = 2;
	public const int I_DESTROYED_THE_RAGDOLL_30K = 3;
}
