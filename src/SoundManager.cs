using UnityEngine;

/// <summary>
/// Plays weapon and ragdoll sounds with the clips of WeaponSound. The ragdoll hands over its two
/// AudioSources when it is set up: the first for its one-shot sounds, the second for its burning
/// loop. Sounds without a source play on WeaponSound's own AudioSource.
/// </summary>
public static class SoundManager
{
	// Volume of the ragdoll's sounds while its head is under water.
	private const float UNDERWATER_VOLUME = 0.5f;

	private static AudioSource m_ragdollAudioSource;
	private static AudioSource m_ragdollAudioSourceIdle;

	public static void PlaySoundWeapon(AudioSource audioSource, WeaponSoundType type, float volume = 1f, bool isRandomPitch = false)
	{
		WeaponSound.Play(audioSource, type, volume, isRandomPitch);
	}

	/// <summary>
	/// Replaces the source's clip and plays it, looping unless loop is false, until the source is
	/// stopped.
	/// </summary>
	public static void SetIdleSound(AudioSource audioSource, WeaponSoundType type, float volume, bool loop = true, float pitch = 1f)
	{
		AudioClip clip = WeaponSound.GetClip(type);
		if (clip == null)
		{
			return;
		}
		audioSource.clip = clip;
		audioSource.loop = loop;
		audioSource.volume = volume;
		audioSource.pitch = pitch;
		audioSource.Play();
	}

	public static void SetRagdollAudioSource(AudioSource audioSource)
	{
		m_ragdollAudioSource = audioSource;
	}

	public static void SetRagdollAudioSourceIdle(AudioSource audioSource)
	{
		m_ragdollAudioSourceIdle = audioSource;
	}

	/// <summary>
	/// Ragdoll starts the loop with its first burning part and stops it when none burns.
	/// </summary>
	public static void PlayRagdollIdleFire(bool on, int burningParts)
	{
		if (on && burningParts > 0)
		{
			SetIdleSound(m_ragdollAudioSourceIdle, WeaponSoundType.FIREGUN_IDLE, 1f);
		}
		else
		{
			m_ragdollAudioSourceIdle.Stop();
		}
	}

	public static void PlayTornLimb(float volume)
	{
		PlaySoundWeapon(m_ragdollAudioSource, WeaponSoundType.TORN_LIMB, volume, true);
	}

	/// <summary>
	/// Muffles the ragdoll's sounds while its head is under water; a dead head switches it off.
	/// </summary>
	public static void UnderwaterEffect(bool underwater)
	{
		m_ragdollAudioSource.volume = underwater ? UNDERWATER_VOLUME : 1f;
	}

	public static void PlayGrenadeExplosion(float volume)
	{
		PlaySoundWeapon(null, WeaponSoundType.GRENADE_EXPLODE, volume, true);
	}

	public static void PlayMineExplosion(float volume)
	{
		PlaySoundWeapon(null, WeaponSoundType.MINE_EXPLODE, volume, true);
	}

	public static void PlayHookAttach(float volume)
	{
		PlaySoundWeapon(null, WeaponSoundType.HOOK_ATTACH, volume, true);
	}

	public static void PlayHookBroke(float volume)
	{
		PlaySoundWeapon(null, WeaponSoundType.HOOK_BROKE, volume, true);
	}

	public static void PlaySpring(float volume)
	{
		PlaySoundWeapon(null, WeaponSoundType.SPRING, volume, true);
	}

	public static void PlaySpringExplosion(float volume)
	{
		PlaySoundWeapon(null, WeaponSoundType.SPRING_EXPLODE, volume, true);
	}

	public static void PlayTeleportCubeExplosion()
	{
		PlaySoundWeapon(null, WeaponSoundType.CUBE_TELEPORT_EXPL, 1f, true);
	}

	public static void PlayLightningStrike()
	{
		PlaySoundWeapon(null, WeaponSoundType.TESLA_HIT, 1f, true);
	}
}
