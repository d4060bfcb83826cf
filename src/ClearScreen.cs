using UnityEngine;

/// <summary>
/// Scene object "ClearScreen", holding the ClearCamera on itself or a child.
/// </summary>
public class ClearScreen : MonoBehaviour
{
	public ClearCamera GetClearCam()
	{
		return GetComponentInChildren<ClearCamera>();
	}
}
