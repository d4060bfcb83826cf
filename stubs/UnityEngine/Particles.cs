// Stands in for Unity's ParticleSystem. Nothing is drawn or simulated: the system keeps its
// settings and play state, holds the particles SetParticles gave it, and reports the collision
// events the host queues (StandIn.Host.ParticleHit). A non-looping system stops by itself once
// its duration plus its particles' lifetime has passed, as Unity's does when its last particle dies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct ParticleCollisionEvent
	{
		public Vector3 intersection { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Vector3 velocity { get; internal set; }
		public Component colliderComponent { get; internal set; }
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constant = constant; }
			public float constant { get; set; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }
			public Color color { get; set; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float startLifetime { get; set; }
			public float remainingLifetime { get; set; }
			public Color startColor { get; set; }
		}

		/// <summary>A view of the system's main settings: setting through a copy writes to the system, as in Unity.</summary>
		public struct MainModule
		{
			private readonly ParticleSystem m_system;
			internal MainModule(ParticleSystem system) { m_system = system; }

			/// <summary>Seconds of one emission cycle; cannot change while the system plays.</summary>
			public float duration
			{
				get { return m_system.m_duration; }
				set
				{
					if (m_system.m_state == State.Playing) { Debug.LogError("Setting the duration while system is still playing is not supported. Please wait until the system has stopped and all particles have expired or call Stop with ParticleSystemStopBehavior.StopEmittingAndClear to stop the system and clear all particles."); return; }
					m_system.m_duration = Mathf.Max(value, 0.05f);
				}
			}
			public bool loop { get { return m_system.m_loop; } set { m_system.m_loop = value; } }
			public bool playOnAwake { get { return m_system.m_playOnAwake; } set { m_system.m_playOnAwake = value; } }
			public MinMaxGradient startColor { get { return m_system.m_startColor; } set { m_system.m_startColor = value; } }
			public MinMaxCurve startLifetime { get { return m_system.m_startLifetime; } set { m_system.m_startLifetime = value; } }
			public int maxParticles { get { return m_system.m_maxParticles; } set { m_system.m_maxParticles = Mathf.Max(0, value); } }
		}

		private enum State { Stopped, Playing, Paused }

		// Unity's defaults for a new system.
		private float m_duration = 5f;
		private bool m_loop = true;
		private bool m_playOnAwake = true;
		private MinMaxGradient m_startColor = Color.white;
		private MinMaxCurve m_startLifetime = 5f;
		private int m_maxParticles = 1000;

		private State m_state = State.Stopped;
		private bool m_awake;
		private float m_startTime, m_pausedAt;
		private List<Particle> m_particles = new List<Particle>();
		private List<KeyValuePair<GameObject, ParticleCollisionEvent>> m_events = new List<KeyValuePair<GameObject, ParticleCollisionEvent>>();
		private int m_eventsFrame = -1;

		public MainModule main { get { return new MainModule(this); } }

		/// <summary>Obsolete Unity shortcut for main.maxParticles.</summary>
		public int maxParticles { get { return main.maxParticles; } set { MainModule m = main; m.maxParticles = value; } }

		/// <summary>Obsolete Unity shortcut for main.startLifetime's constant.</summary>
		public float startLifetime { get { return m_startLifetime.constant; } set { m_startLifetime = value; } }

		public bool isPlaying { get { Refresh(); return m_state == State.Playing; } }
		public bool isStopped { get { Refresh(); return m_state == State.Stopped; } }
		public bool isPaused { get { Refresh(); return m_state == State.Paused; } }

		public int particleCount { get { return m_particles.Count; } }

		/// <summary>Brings the play state up to date: playOnAwake starts the system the first time it
		/// is looked at while active (the host sends components no Awake); an inactive system is
		/// stopped and will play on awake again; a finished non-looping system stops.</summary>
		private void Refresh()
		{
			if (gameObject == null) return;
			if (!gameObject.activeInHierarchy)
			{
				if (m_state != State.Stopped) m_state = State.Stopped;
				m_awake = false;
				return;
			}
			if (!m_awake)
			{
				m_awake = true;
				if (m_playOnAwake && m_state == State.Stopped) Begin();
			}
			if (m_state == State.Playing && !m_loop && Time.time - m_startTime >= m_duration + m_startLifetime.constant)
				m_state = State.Stopped;
		}

		private void Begin()
		{
			m_state = State.Playing;
			m_startTime = Time.time;
		}

		private IEnumerable<ParticleSystem> Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		/// <summary>Starts (or resumes) the system and, by default, the systems below it.</summary>
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.Refresh();
				if (ps.gameObject.activeInHierarchy) ps.m_awake = true;
				if (ps.m_state == State.Paused) { ps.m_startTime += Time.time - ps.m_pausedAt; ps.m_state = State.Playing; }
				else if (ps.m_state == State.Stopped) ps.Begin();
			}
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.Refresh();
				ps.m_state = State.Stopped;
			}
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren))
			{
				ps.Refresh();
				if (ps.m_state == State.Playing) { ps.m_state = State.Paused; ps.m_pausedAt = Time.time; }
			}
		}

		/// <summary>Removes every particle (the play state is unchanged).</summary>
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Family(withChildren)) ps.m_particles.Clear();
		}

		/// <summary>Copies the live particles into the array; returns how many were copied.</summary>
		public int GetParticles(Particle[] particles)
		{
			if (particles == null) throw new System.ArgumentNullException(nameof(particles));
			int n = System.Math.Min(particles.Length, m_particles.Count);
			for (int i = 0; i < n; i++) particles[i] = m_particles[i];
			return n;
		}

		/// <summary>Replaces the particles with the first size of the array (up to maxParticles);
		/// those whose remaining lifetime is not positive die, as on Unity's next update.</summary>
		public void SetParticles(Particle[] particles, int size)
		{
			if (particles == null) throw new System.ArgumentNullException(nameof(particles));
			int n = System.Math.Min(System.Math.Min(size, particles.Length), m_maxParticles);
			m_particles = particles.Take(System.Math.Max(0, n)).Where(p => p.remainingLifetime > 0f).ToList();
		}

		/// <summary>Queues a collision of one of the system's particles with another object, for this
		/// frame's GetCollisionEvents (stand-in only; StandIn.Host.ParticleHit calls it).</summary>
		public void AddCollisionEvent(GameObject other, Vector3 intersection)
		{
			if (m_eventsFrame != Time.frameCount) { m_events.Clear(); m_eventsFrame = Time.frameCount; }
			Collider2D collider = other ? other.GetComponent<Collider2D>() : null;
			ParticleCollisionEvent e = new ParticleCollisionEvent { intersection = intersection, colliderComponent = collider };
			m_events.Add(new KeyValuePair<GameObject, ParticleCollisionEvent>(other, e));
		}

		private IEnumerable<KeyValuePair<GameObject, ParticleCollisionEvent>> CurrentEvents
		{
			get { return m_eventsFrame == Time.frameCount ? m_events : Enumerable.Empty<KeyValuePair<GameObject, ParticleCollisionEvent>>(); }
		}

		/// <summary>An array size large enough for this frame's collision events with any one object.</summary>
		public int GetSafeCollisionEventSize() { return CurrentEvents.Count(); }

		/// <summary>Copies this frame's collision events with go into the array; returns how many were copied.</summary>
		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
		{
			if (collisionEvents == null) throw new System.ArgumentNullException(nameof(collisionEvents));
			int n = 0;
			foreach (KeyValuePair<GameObject, ParticleCollisionEvent> e in CurrentEvents)
			{
				if (n >= collisionEvents.Length) break;
				if (e.Key == go) collisionEvents[n++] = e.Value;
			}
			return n;
		}

		protected internal override void OnCloned()
		{
			m_particles = new List<Particle>(m_particles);
			m_events = new List<KeyValuePair<GameObject, ParticleCollisionEvent>>();
			m_eventsFrame = -1;
			m_state = State.Stopped;
			m_awake = false;
		}
	}
}
