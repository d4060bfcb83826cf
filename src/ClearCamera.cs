using UnityEngine;

/// <summary>
/// The camera of "ClearScreen". FatalityManager switches it into fatality mode when a finishing
/// scene starts; nothing switches it back, as it only renders once then.
/// </summary>
public class ClearCamera : MonoBehaviour
{
	/// <summary>
	/// Draws one frame that clears the screen as the main camera's view changes for the scene; a
	/// single render leaves nothing to switch back.
	/// </summary>
	public void FatalityMode()
	{
		GetComponent<Camera>().Render();
	}
}
