using UnityEngine;

/// <summary>
/// The camera of "ClearScreen". FatalityManager switches it into fatality mode when a finishing
/// scene starts; nothing switches it back.
/// </summary>
public class ClearCamera : MonoBehaviour
{
	public void FatalityMode()
	{
		// What the view does in a finishing scene belongs to the fatality part.
		throw new System.NotImplementedException("ClearCamera.FatalityMode: the fatality part writes it");
	}
}
