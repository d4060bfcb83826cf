using UnityEngine;

/// <summary>
/// On "Main Camera". The canvas is laid out for 1920x1080 and scales with the screen width:
/// GAME_SCALE_X is screen pixels per canvas unit, and HALF_DELTA_Y is half the canvas height beyond
/// 1080 on screens taller than 16:9 (negative when wider), so that GUIManager can turn a screen
/// point into a position from the canvas centre.
/// </summary>
public class MainCamera : MonoBehaviour
{
	private const float CANVAS_WIDTH = 1920f;
	private const float CANVAS_HEIGHT = 1080f;

	public static float GAME_SCALE_X = 1f;
	public static float HALF_DELTA_Y = 0f;

	private const float FATALITY_ZOOM = 0.8f;

	private Vector3 m_normalPos;
	private float m_normalSize;

	void Awake()
	{
		// The pixels this camera draws to, the ones GUIManager gets from its WorldToScreenPoint.
		Camera cam = GetComponent<Camera>();
		GAME_SCALE_X = cam.pixelWidth / CANVAS_WIDTH;
		HALF_DELTA_Y = (cam.pixelHeight / GAME_SCALE_X - CANVAS_HEIGHT) / 2f;
	}

	/// <summary>
	/// A finishing scene is seen closer: the view shrinks to this share of its size and moves onto
	/// the ragdoll, but no further than keeps it inside the normal view, so the scene's objects
	/// (placed in the room) stay in the picture.
	/// </summary>
	public void FatalityMode()
	{
		Camera cam = GetComponent<Camera>();
		m_normalPos = transform.position;
		m_normalSize = cam.orthographicSize;

		cam.orthographicSize = m_normalSize * FATALITY_ZOOM;
		float maxY = m_normalSize - cam.orthographicSize;
		float maxX = maxY * cam.aspect;
		Vector3 ragdoll = Game.instance.GetRagdollPos();
		transform.position = new Vector3(m_normalPos.x + Mathf.Clamp(ragdoll.x - m_normalPos.x, -maxX, maxX), m_normalPos.y + Mathf.Clamp(ragdoll.y - m_normalPos.y, -maxY, maxY), m_normalPos.z);
	}

	/// <summary>
	/// The scene is over: the view the round had comes back.
	/// </summary>
	public void NormalMode()
	{
		GetComponent<Camera>().orthographicSize = m_normalSize;
		transform.position = m_normalPos;
	}
}
