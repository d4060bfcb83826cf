using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overall achievement completion: "completed/total" in the child "text" and the child "progress"
/// scaled on x to the completed share. Refreshed when an achievement completes and whenever the
/// order list changes size (it is filled when the first achievement is handed out).
/// </summary>
public class TotalAchievementsProgress : MonoBehaviour
{
	Text m_text;
	Transform m_progress;
	int m_total = -1;

	void Update()
	{
		if (BaseAchievement.ACHIEVEMENTS_ORDER.Count != m_total)
		{
			UpdateProgress();
		}
	}

	/// <summary>
	/// A position counts as completed when the save's next open position from it is a later one.
	/// </summary>
	public void UpdateProgress()
	{
		if (m_text == null)
		{
			m_text = transform.Find("text").GetComponent<Text>();
			m_progress = transform.Find("progress");
		}

		m_total = BaseAchievement.ACHIEVEMENTS_ORDER.Count;
		int completed = 0;
		for (int i = 0; i < m_total; i++)
		{
			if (GameSave.GetNextAchievementId(i) != i)
			{
				completed++;
			}
		}

		m_text.text = completed + "/" + m_total;
		float prc = m_total > 0 ? (float)completed / m_total : 0f;
		m_progress.localScale = new Vector3(prc, m_progress.localScale.y, m_progress.localScale.z);
	}
}
