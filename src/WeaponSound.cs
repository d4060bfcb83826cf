using UnityEngine;
using System;

[Serializable]
public class WeaponSoundSelector{

	public WeaponSoundType type;
	public AudioClip audioClip;
}

/// <summary>
/// Holds the clip of every WeaponSoundType and plays them. The last WeaponSound to wake becomes the
/// shared instance; before that, and for a type without a clip, nothing plays.
/// </summary>
public class WeaponSound : MonoBehaviour {

	[SerializeField]
	private WeaponSoundSelector[] weaponSoundSelector;

	private static WeaponSound _instance = null;
	private AudioSource _defaultAudioSource;

	// Every living part entering a portal asks for the enter sound; it plays once in this time.
	private const float TELEPORT_SOUND_PAUSE = 1.0f;
	private static float _teleportTime = -TELEPORT_SOUND_PAUSE;

	void Awake () {
		_instance = this;
		_defaultAudioSource = GetComponent<AudioSource> ();
	}

	/// <summary>
	/// The first entry of the type counts.
	/// </summary>
	public static AudioClip GetClip(WeaponSoundType type){

		if (_instance == null || _instance.weaponSoundSelector == null) {
			return null;
		}
		for (int i = 0; i < _instance.weaponSoundSelector.Length; i++) {
			if (_instance.weaponSoundSelector [i].type == type) {
				return _instance.weaponSoundSelector [i].audioClip;
			}
		}
		return null;
	}

	/// <summary>
	/// A null source falls back to this object's own AudioSource. PlayOneShot overlaps whatever the
	/// source plays; the random pitch (0.9 to 1.1) varies repeated sounds.
	/// </summary>
	public static void Play(AudioSource audioSource, WeaponSoundType type, float volume, bool isRandomPitch){

		AudioClip audioClip = GetClip (type);
		if (audioClip == null) {
			return;
		}
		if (audioSource == null) {
			audioSource = _instance._defaultAudioSource;
			if (audioSource == null) {
				return;
			}
		}

		audioSource.pitch = isRandomPitch ? UnityEngine.Random.Range (0.9f, 1.1f) : 1f;
		audioSource.PlayOneShot (audioClip, volume);
	}

	public static void PlayMinigun(AudioSource audioSource){
		Play (audioSource, WeaponSoundType.MINIGUN_SHOOT, 1f, true);
	}

	public static void PlayShurikenGunShoot(AudioSource audioSource, float volume){
		Play (audioSource, WeaponSoundType.SHURIKEN_SHOOT, volume, true);
	}

	public static void PlayShootgun(AudioSource audioSource, float volume){
		Play (audioSource, WeaponSoundType.SHOOTGUN_SHOOT, volume, true);
	}

	public static void PlayGrenadeJump(AudioSource audioSource, float volume){
		Play (audioSource, WeaponSoundType.GRENADE_JUMP, volume, true);
	}

	public static void PlayRagdollHit(AudioSource audioSource, bool isFrozen, float volume){
		Play (audioSource, isFrozen ? WeaponSoundType.RAGDOLL_HIT_WALL_FROZEN : WeaponSoundType.RAGDOLL_HIT_WALL, volume, true);
	}

	public static void PlayAcidHit(AudioSource audioSource, float volume){
		Play (audioSource, WeaponSoundType.POISONGUN_HIT_RAGDOLL, volume, true);
	}

	/// <summary>
	/// Returns true for the call that plays the enter sound, false for the other parts of the same
	/// teleport.
	/// </summary>
	public static bool PlayInTeleport(AudioSource audioSource, float volume){

		if (Time.time < _teleportTime + TELEPORT_SOUND_PAUSE) {
			return false;
		}
		_teleportTime = Time.time;
		Play (audioSource, WeaponSoundType.TELEPORT_IN, volume, true);
		return true;
	}

	/// <summary>
	/// Called when the ragdoll arrives at the exit portal: the parts coming out there do not play
	/// the enter sound again.
	/// </summary>
	public static void resetTeleportTime(){
		_teleportTime = Time.time;
	}
}
