using UnityEngine;

/// <summary>
/// Interface sounds, played on this object's AudioSource. The last UISounds to wake becomes the
/// shared instance; before that, and for a clip left empty, nothing plays.
/// </summary>
public class UISounds : MonoBehaviour
{
	public AudioClip m_achiveComplete;
	public AudioClip m_guiButton;
	public AudioClip m_newWeaponOpen;
	public AudioClip m_upgradeMenuSwitch;
	public AudioClip m_upgradeWeapon;
	public AudioClip m_noMoney;

	private static UISounds _instance = null;
	private AudioSource _audioSource;

	void Awake()
	{
		_instance = this;
		_audioSource = GetComponent<AudioSource>();
	}

	private static void Play(AudioClip clip)
	{
		if (clip != null && _instance._audioSource != null)
		{
			_instance._audioSource.PlayOneShot(clip, 1f);
		}
	}

	public static void AchiveComplete()
	{
		if (_instance != null) Play(_instance.m_achiveComplete);
	}

	public static void PlayGuiButton()
	{
		if (_instance != null) Play(_instance.m_guiButton);
	}

	public static void NewWeaponOpen()
	{
		if (_instance != null) Play(_instance.m_newWeaponOpen);
	}

	public static void UpgradeMenuSwitch()
	{
		if (_instance != null) Play(_instance.m_upgradeMenuSwitch);
	}

	public static void UpgradeWeapon()
	{
		if (_instance != null) Play(_instance.m_upgradeWeapon);
	}

	public static void NoMoney()
	{
		if (_instance != null) Play(_instance.m_noMoney);
	}
}
