using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Damage panel: the damage the last round's ragdoll took, per part and in total, each in a Text
/// child. InitStats clears it when a round starts and UpdateStats fills it when the round ends,
/// before the used ragdoll is replaced.
/// </summary>
public class DamageGUI : MonoBehaviour
{
	static readonly string[] STATS = { "head", "body", "arm_l", "arm_r", "leg_l", "leg_r", "total" };

	public void InitStats()
	{
		for (int i = 0; i < STATS.Length; i++)
		{
			SetStat(STATS[i], 0f);
		}
	}

	/// <summary>
	/// A part's damage is its max health minus what is left of it.
	/// </summary>
	public void UpdateStats()
	{
		Ragdoll r = Game.instance.GetRagdoll();
		if (r == null)
		{
			return;
		}

		SetStat("head", r.GetHeadMaxHealth() - r.GetCurrHeadHealth());
		SetStat("body", r.GetBodyMaxHealth() - r.GetCurrBodyHealth());
		SetStat("arm_l", r.GetLHandMaxHealth() - r.GetCurrLHandHealth());
		SetStat("arm_r", r.GetRHand0MaxHealth() + r.GetRHand1MaxHealth() - r.GetCurrRHandHealth());
		SetStat("leg_l", r.GetLLeg0MaxHealth() + r.GetLLeg1MaxHealth() - r.GetCurrLLeg0Health() - r.GetCurrLLeg1Health());
		SetStat("leg_r", r.GetRLeg0MaxHealth() + r.GetRLeg1MaxHealth() - r.GetCurrRLeg0Health() - r.GetCurrRLeg1Health());
		SetStat("total", r.GetTotalDamage());
	}

	void SetStat(string child, float dmg)
	{
		transform.Find(child).GetComponent<Text>().text = string.Empty + (int)dmg;
	}
}
