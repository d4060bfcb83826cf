/// <summary>
/// The ragdoll's parts as Skin's sprite lists are indexed; the values are RagdollPart's part ids.
/// </summary>
public enum PartTypeEnum
{
	m_head = RagdollPart.T_HEAD,
	m_armL0 = RagdollPart.T_ARM_L_0,
	m_armL1 = RagdollPart.T_ARM_L_1,
	m_armR0 = RagdollPart.T_ARM_R_0,
	m_armR1 = RagdollPart.T_ARM_R_1,
	m_bodyTop = RagdollPart.T_BODY_0,
	m_bodyMiddle = RagdollPart.T_BODY_1,
	m_bodyLower = RagdollPart.T_BODY_2,
	m_legL0 = RagdollPart.T_LEG_L_0,
	m_legL1 = RagdollPart.T_LEG_L_1,
	m_legR0 = RagdollPart.T_LEG_R_0,
	m_legR1 = RagdollPart.T_LEG_R_1
}
