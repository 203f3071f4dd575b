// Stand-in for the game engine (UnityEngine): Animator (states and transitions given by the host), Animation.
using System.Collections.Generic;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName(string name) { return state != null && (state == name || "Base Layer." + state == name); }
	}

	public class Animator : Behaviour {
		class State { public string name, next; public float length; }
		class Transition { public string from, to, parameter; public bool value; }

		// Lists, not dictionaries: Instantiate copies lists anew, so a copy gets its own parameters.
		List<State> states = new List<State>();
		List<Transition> transitions = new List<Transition>();
		List<string> trueBools = new List<string>();
		string current;
		float stateTime;

		public void AddState(string name, float length = 0f, string next = null) {
			states.Add(new State { name = name, length = length, next = next });
			if (current == null) current = name;
		}

		public void AddTransition(string from, string to, string parameter, bool value) {
			transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });
		}

		public bool GetBool(string name) { return trueBools.Contains(name); }

		public void SetBool(string name, bool value) {
			if (value && !trueBools.Contains(name)) trueBools.Add(name);
			else if (!value) trueBools.Remove(name);
		}

		public void Play(string stateName) { current = stateName; stateTime = 0f; }
		/// <summary>
		/// Ignores transitionDuration and jumps at once; Unity blends.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = current }; }

		internal override void EngineFrame() {
			stateTime += Time.deltaTime;
			foreach (Transition t in transitions) {
				if ((t.from == null || t.from == current) && current != t.to && GetBool(t.parameter) == t.value) {
					Play(t.to);
					return;
				}
			}
			State s = states.Find(x => x.name == current);
			if (s != null && s.length > 0f && s.next != null && stateTime >= s.length) Play(s.next);
		}
	}

	public class Animation : Behaviour {
		/// <summary>
		/// Always true; Unity gives false when the clip is missing.
		/// </summary>
		public bool Play(string animation) { return true; }
	}
}
