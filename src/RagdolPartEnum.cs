/// <summary>
/// Part id of the head for Ragdoll.GetPartByType, as HelmetManager names it.
/// </summary>
public static class RagdolPartEnum
{
	public const int Head = RagdollPart.T_HEAD;
}
