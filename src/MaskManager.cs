using UnityEngine;

/// <summary>
/// Optional scene object "MaskManager": renders the blood mask again after new blood, while spikes
/// or stakes (which count themselves in needMask) are there to show it. The mask camera renders
/// once per frame however many hits asked for it.
/// </summary>
public class MaskManager : MonoBehaviour
{
	public static int needMask = 0;

	[SerializeField]
	private Camera m_maskCamera;

	private bool m_needGenerate;

	public void NeedGenerateMask()
	{
		m_needGenerate = true;
	}

	void LateUpdate()
	{
		if (m_needGenerate && needMask > 0)
		{
			m_needGenerate = false;
			m_maskCamera.Render();
		}
	}
}
