/*
 * Writes the Game component's countStarts to PlayerPrefs under "countStarts" and saves when the
 * application quits.
 */
using UnityEngine;

public class SaveGameBeforeQuit : MonoBehaviour {

	Game m_game;

	void Start () {
		m_game = gameObject.GetComponent<Game> ();
	}

	void Update () {
	
	}

	void OnApplicationQuit(){

		PlayerPrefs.SetInt ("countStarts", m_game.countStarts);
		PlayerPrefs.Save ();

	}
}
