/*
 * One second after starting, loads base_scene on top of the current scenes, destroys its own
 * object and unloads the video_permission scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class VideoPermission : MonoBehaviour {
    
    void Start () {
        StartCoroutine(DestroyMsg());
    }

    IEnumerator DestroyMsg() {
		yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene("base_scene", LoadSceneMode.Additive);
		Destroy(this.gameObject);
        SceneManager.UnloadScene("video_permission");
    }

	void Update () {
	}
}
