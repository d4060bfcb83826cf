// Stands in for Unity's Animator. There is no controller: the Animator keeps the parameters set
// on it and the state last played (or set by the host through currentState), and states do not
// advance by themselves. Animation events are called by the host, as Unity's animation would.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly string m_name;

		internal AnimatorStateInfo(string name) { m_name = name ?? ""; }

		/// <summary>True for the state's name, with or without a "Layer." prefix.</summary>
		public bool IsName(string name)
		{
			if (name == null || m_name.Length == 0) return false;
			if (name == m_name) return true;
			int dot = name.LastIndexOf('.');
			return dot >= 0 && name.Substring(dot + 1) == m_name;
		}

		/// <summary>The state's name (stand-in only).</summary>
		public string name { get { return m_name; } }
	}

	public class Animator : Behaviour
	{
		private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		private Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private Dictionary<string, int> m_ints = new Dictionary<string, int>();
		private HashSet<string> m_triggers = new HashSet<string>();
		private Dictionary<int, string> m_states = new Dictionary<int, string>();

		public float speed = 1f;

		/// <summary>True after Stop() until the next Play (stand-in only).</summary>
		public bool isStopped { get; private set; }

		/// <summary>The current state of layer 0 (stand-in only): set by Play, or by the host to
		/// move the state machine as the missing controller would. "" when none.</summary>
		public string currentState
		{
			get { return GetState(0); }
			set { SetState(0, value); }
		}

		/// <summary>The current state of a layer (stand-in only); "" when none.</summary>
		public string GetState(int layer) { return m_states.TryGetValue(layer, out string s) ? s : ""; }
		public void SetState(int layer, string stateName) { m_states[layer] = stateName ?? ""; }

		public void SetBool(string name, bool value) { m_bools[name] = value; }
		public bool GetBool(string name) { return m_bools.TryGetValue(name, out bool v) && v; }

		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public float GetFloat(string name) { return m_floats.TryGetValue(name, out float v) ? v : 0f; }

		public void SetInteger(string name, int value) { m_ints[name] = value; }
		public int GetInteger(string name) { return m_ints.TryGetValue(name, out int v) ? v : 0; }

		public void SetTrigger(string name) { m_triggers.Add(name); }
		public void ResetTrigger(string name) { m_triggers.Remove(name); }

		/// <summary>Whether a trigger is set and not yet consumed (stand-in only; Unity has no getter).</summary>
		public bool GetTrigger(string name) { return m_triggers.Contains(name); }

		/// <summary>Reads and clears a trigger, as a transition taking it would (stand-in only).</summary>
		public bool ConsumeTrigger(string name) { return m_triggers.Remove(name); }

		/// <summary>Makes stateName the current state of the layer (-1 means layer 0).</summary>
		public void Play(string stateName) { Play(stateName, -1); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			SetState(layer < 0 ? 0 : layer, stateName);
			isStopped = false;
		}

		public void Stop() { isStopped = true; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(GetState(layerIndex)); }

		protected internal override void OnCloned()
		{
			m_bools = new Dictionary<string, bool>(m_bools);
			m_floats = new Dictionary<string, float>(m_floats);
			m_ints = new Dictionary<string, int>(m_ints);
			m_triggers = new HashSet<string>(m_triggers);
			m_states = new Dictionary<int, string>(m_states);
		}
	}
}
