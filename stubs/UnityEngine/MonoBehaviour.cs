// Stand-in for the engine's MonoBehaviour, coroutines and yield instructions: not the engine, just what src/
// calls, enough for the game to run headless. The scheduling itself lives in EngineHost.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;


		public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			object r = EngineHost.CallMethod(this, methodName, value, true, out bool found);
			if (!found) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineHost.StartRoutine(this, r as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) => EngineHost.StopRoutines(this, c => c.methodName == methodName);
		public void StopAllCoroutines() => EngineHost.StopRoutines(this, c => true);

		public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int lastFrame;
		internal int waitKind;          // 0 next frame, 1 scaled time, 2 custom, 3 end of frame, 4 inner coroutine
		internal double until;
		internal object waitOn;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting => Time.realtimeSinceStartup < until;
	}
}
