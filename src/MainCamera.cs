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

	void Awake()
	{
		// The pixels this camera draws to, the ones GUIManager gets from its WorldToScreenPoint.
		Camera cam = GetComponent<Camera>();
		GAME_SCALE_X = cam.pixelWidth / CANVAS_WIDTH;
		HALF_DELTA_Y = (cam.pixelHeight / GAME_SCALE_X - CANVAS_HEIGHT) / 2f;
	}

	public void FatalityMode()
	{
		// What the view does in a finishing scene belongs to the fatality part.
		throw new System.NotImplementedException("MainCamera.FatalityMode: the fatality part writes it");
	}

	public void NormalMode()
	{
		throw new System.NotImplementedException("MainCamera.NormalMode: the fatality part writes it");
	}
}
