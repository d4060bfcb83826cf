// Stands in for Unity's audio: AudioClip and AudioSource. Nothing is heard; a source keeps the
// values set on it and reports playing from Play() until Stop().
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private AudioClip() { name = ""; }

		/// <summary>Makes a clip of lengthSamples samples per channel at frequency Hz.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
				throw new System.ArgumentException("Length of created clip must be larger than 0");
			return new AudioClip { name = name ?? "", samples = lengthSamples, channels = channels, frequency = frequency };
		}

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		/// <summary>Length in seconds.</summary>
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
	}

	public class AudioSource : Behaviour
	{
		private float m_volume = 1f;
		private float m_pitch = 1f;
		private bool m_playing;
		private float m_startedAt;

		public AudioClip clip;
		public bool loop;
		public bool mute;

		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_pitch; } set { m_pitch = Mathf.Clamp(value, -3f, 3f); } }

		/// <summary>True from Play() until Stop(), while the source is enabled and active. A
		/// non-looping clip made with a length (AudioClip.Create) also ends when it has played
		/// through: length / |pitch| seconds of unscaled time.</summary>
		public bool isPlaying
		{
			get
			{
				if (!m_playing || !isActiveAndEnabled) return false;
				if (!loop && clip != null && clip.length > 0f && m_pitch != 0f
					&& Time.unscaledTime - m_startedAt >= clip.length / Mathf.Abs(m_pitch))
					m_playing = false;
				return m_playing;
			}
		}

		/// <summary>The clip of the last PlayOneShot (stand-in only).</summary>
		public AudioClip lastOneShotClip { get; private set; }
		/// <summary>The volume scale of the last PlayOneShot (stand-in only).</summary>
		public float lastOneShotVolume { get; private set; }
		/// <summary>How many PlayOneShot calls played (stand-in only).</summary>
		public int oneShotCount { get; private set; }
		/// <summary>How many Play calls played (stand-in only).</summary>
		public int playCount { get; private set; }

		/// <summary>Starts (or restarts) the clip; a disabled or inactive source does not play, as in Unity.</summary>
		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			m_playing = true;
			m_startedAt = Time.unscaledTime;
			playCount++;
		}

		public void Stop() { m_playing = false; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
				return;
			}
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			lastOneShotClip = clip;
			lastOneShotVolume = volumeScale;
			oneShotCount++;
		}
	}
}

namespace UnityEngine.Audio
{
	/// <summary>src imports UnityEngine.Audio but uses nothing from it; this keeps the namespace.</summary>
	internal static class AudioNamespace { }
}
