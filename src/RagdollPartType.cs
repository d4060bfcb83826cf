/// <summary>
/// Part ids for Ragdoll.GetPartByType under the names the fatality code uses; the values are
/// RagdollPart's T_* ids. Arms and legs are split into upper (0) and lower (1) parts. The three
/// body segments carry the torso and foot names: LEFT_FOOT is body0, the main body, because the
/// debug kill (FatalityManager.AttackRagdoll) leaves exactly LEFT_FOOT and the two lower hands
/// alive, and body0 must be one of the last three parts for the next hit to start a fatality;
/// Frozenality then carries those three parts in its barrel.
/// </summary>
public static class RagdollPartType
{
	public const int RAGDOLL_HEAD = RagdollPart.T_HEAD;
	public const int RAGDOLL_LEFT_FOOT = RagdollPart.T_BODY_0;
	public const int RAGDOLL_TORSO = RagdollPart.T_BODY_1;
	public const int RAGDOLL_RIGHT_FOOT = RagdollPart.T_BODY_2;

	public const int RAGDOLL_LEFT_ARM = RagdollPart.T_ARM_L_0;
	public const int RAGDOLL_LEFT_HAND_DOWN = RagdollPart.T_ARM_L_1;
	public const int RAGDOLL_RIGHT_ARM = RagdollPart.T_ARM_R_0;
	public const int RAGDOLL_RIGHT_HAND_DOWN = RagdollPart.T_ARM_R_1;

	public const int RAGDOLL_LEFT_LEG_UPPER = RagdollPart.T_LEG_L_0;
	public const int RAGDOLL_LEFT_LEG_LOWER = RagdollPart.T_LEG_L_1;
	public const int RAGDOLL_RIGHT_LEG_UPPER = RagdollPart.T_LEG_R_0;
	public const int RAGDOLL_RIGHT_LEG_LOWER = RagdollPart.T_LEG_R_1;
}
