// Stand-in for the engine's legacy animation (Animation, AnimationState, AnimationClip) and AnimationCurve:
// not the engine, just what src/ calls, enough for the game to run headless. Clips are blank art with a length;
// states only advance their time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states != null) return states;
				states = new Dictionary<string, AnimationState>();
				if (clip != null && !clips.Contains(clip)) { clips.Insert(0, clip); clipNames.Insert(0, clip.name); }
				for (int i = 0; i < clips.Count; i++)
					states[clipNames[i]] = new AnimationState { name = clipNames[i], clip = clips[i], wrapMode = clips[i].wrapMode != WrapMode.Default ? clips[i].wrapMode : wrapMode };
				return states;
			}
		}

		public AnimationState this[string name] => States.TryGetValue(name, out AnimationState s) ? s : null;
		public void AddClip(AnimationClip c, string newName)
		{
			clips.Add(c); clipNames.Add(newName);
			if (states != null) states[newName] = new AnimationState { name = newName, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
		}

		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in States.Values) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in States.Values) { s.enabled = false; s.time = 0; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
		/// <summary>
		/// Does nothing here; in Unity it applies the current states' poses to the object at once.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() => new List<AnimationState>(States.Values).GetEnumerator();

		internal void AutoPlay() { if (clip != null) Play(); }

		// After Update: playing states advance on scaled time; a non-looping one stops at its end.
		internal static void Tick()
		{
			foreach (GameObject g in EngineHost.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components)
				{
					if (!(c is Animation a) || !a.enabled || a.states == null) continue;
					foreach (AnimationState s in a.states.Values)
					{
						if (!s.enabled) continue;
						s.time += Time.deltaTime * s.speed;
						if (s.wrapMode == WrapMode.ClampForever || s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong) continue;
						if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.enabled = false; s.time = 0; }
					}
				}
			}
		}
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		/// <summary>
		/// Hands out and stores the same array, so editing an element changes the curve; Unity's
		/// keys returns a copy.
		/// </summary>
		public Keyframe[] keys { get; set; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public AnimationCurve() : this(new Keyframe[0]) { }

		// Hermite between the keys around t, with their tangents; clamped outside the keys.
		public float Evaluate(float t)
		{
			Keyframe[] k = (Keyframe[])keys.Clone();
			if (k.Length == 0) return 0f;
			Array.Sort(k, (a, b) => a.time.CompareTo(b.time));
			if (t <= k[0].time) return k[0].value;
			if (t >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 1;
			while (k[i].time < t) i++;
			Keyframe a0 = k[i - 1], a1 = k[i];
			float dt = a1.time - a0.time, u = (t - a0.time) / dt;
			if (float.IsInfinity(a0.outTangent) || float.IsInfinity(a1.inTangent)) return a0.value;
			float u2 = u * u, u3 = u2 * u;
			return (2 * u3 - 3 * u2 + 1) * a0.value + (u3 - 2 * u2 + u) * a0.outTangent * dt + (-2 * u3 + 3 * u2) * a1.value + (u3 - u2) * a1.inTangent * dt;
		}

		// Sets the key's tangents to the mean slope of its neighbouring segments.
		public void SmoothTangents(int index, float weight)
		{
			// weight is ignored here, so the tangent is always the plain mean of the two slopes
			// (slopes 2 and 4 give 3), unlike Unity, which takes the weight into account.
			Keyframe[] k = keys;
			if (index < 0 || index >= k.Length || k.Length < 2) return;
			float sIn = index > 0 ? (k[index].value - k[index - 1].value) / (k[index].time - k[index - 1].time) : float.NaN;
			float sOut = index < k.Length - 1 ? (k[index + 1].value - k[index].value) / (k[index + 1].time - k[index].time) : float.NaN;
			float s = float.IsNaN(sIn) ? sOut : float.IsNaN(sOut) ? sIn : (sIn + sOut) * 0.5f;
			k[index].inTangent = s;
			k[index].outTangent = s;
		}
	}
}
