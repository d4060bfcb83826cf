/*
 * Plays sound clips chosen by FatalitySoundType through one scene instance that Start registers.
 * Static callers pass a type and can pass an AudioSource. The clip is found by searching the
 * selector array filled in the inspector, and the component's own AudioSource is used when no
 * source is given. PlayFatalitySound fires a one-shot, SetIdleSound loops the clip on the source,
 * and BuildingMode stops the default source. Before Start runs, the public calls log or return
 * without playing.
 */
using UnityEngine;
using System;

[Serializable]
public class FatalitySoundSelector{

	public FatalitySoundType type;
	public AudioClip audioClip;
}

public class FatalitySound : MonoBehaviour {

	[SerializeField]
	private FatalitySoundSelector[] fatalitySoundSelector;


	private static FatalitySound _instance = null;
	private AudioSource _defaultAudioSource;

	void Start () {
		// A later Start on another FatalitySound replaces this instance.
		_instance = this;
		_defaultAudioSource = GetComponent<AudioSource> ();
	}

	private AudioClip GetAudioClipByEnum(FatalitySoundType type){


		if (fatalitySoundSelector == null) {
			Debug.Log ("please initialize WeaponSound component!");
			return null;
		}
		
		// The first entry with a matching type wins, so later duplicates are never reached. No
		// match returns null.
		for (int i = 0, len = fatalitySoundSelector.Length; i < len; i++) {
			
			if (fatalitySoundSelector [i].type == type) {
				
				return fatalitySoundSelector [i].audioClip;
			}
		}
		
		return null;
	}

	public static void PlayFatalitySound(FatalitySoundType soundConst, AudioSource audioSource = null, float volume = 1, bool isRandomPitch = true, float defaultPitch = 1){
		
		if (_instance == null) {
			Debug.Log ("FatalitySound.PlayFatalitySound ERROR _instance == null");
			return;
		}
		
		if (audioSource == null) {
			
		
			audioSource = _instance._defaultAudioSource;
		}
		
		if (audioSource == null) {
			Debug.Log ("FatalitySound.PlayFatalitySound ERROR audioSource is null");
			return;
		}
		AudioClip audioClip = _instance.GetAudioClipByEnum (soundConst);
		
		if (audioClip == null) {
			
			Debug.Log ("FatalitySound.PlayFatalitySound ERROR audioClip is null");
			return;
		}
		
		if (isRandomPitch) {
			// Pitch is drawn between 0.9 and 1.1, so a clip plays up to 10% lower or higher, and
			// defaultPitch is ignored. The pitch stays on the source afterwards.
			audioSource.pitch = UnityEngine.Random.Range (0.9f, 1.1f);
		} else {
			audioSource.pitch = defaultPitch;
		}
		audioSource.PlayOneShot (audioClip, volume);
	}



	public static void SetIdleSound(AudioSource audioSource, FatalitySoundType soundConst, float volume = 1, bool isRandomPitch = true, float defaultPitch = 1){
		
		if (_instance == null) {
			
			return;
		}
		if (audioSource == null) {
			
			audioSource = _instance._defaultAudioSource;
		}
		
		if (audioSource == null) {
			Debug.Log ("FatalitySound.PlayFatalitySound ERROR audioSource is null");
			return;
		}
		AudioClip audioClip = _instance.GetAudioClipByEnum (soundConst);
		
		if (audioClip == null) {
			Debug.Log ("FatalitySound.PlayFatalitySound ERROR audioClip is null");
			return;
		}
		
		if (isRandomPitch) {
			audioSource.pitch = UnityEngine.Random.Range (0.9f, 1.1f);
		} else {
			audioSource.pitch = defaultPitch;
		}
		// This replaces the source's clip and volume and loops until stopped. StopIdleSound stops
		// it only when it is on the default source.
		audioSource.clip = audioClip;
		audioSource.loop = true;
		audioSource.volume = volume;
		audioSource.Play ();
	}


	public static void BuildingMode(){

		if(_instance == null){

			return;
		}

		_instance.StopIdleSound ();
	}

	void StopIdleSound(){

		if (_defaultAudioSource != null) {

			if(_defaultAudioSource.isPlaying){
				_defaultAudioSource.Stop ();
			}
		}
	}


}
