// Stand-in for the engine's player loop: not the engine, just what src/ calls, enough for the game to run headless.
// The host (example, tests) drives frames with EngineHost.Step/Run; everything else here serves the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Called by SceneManager.LoadScene after it destroyed every object not kept by DontDestroyOnLoad.
		public static Action sceneBuilder;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static bool inFrame, sceneLoadPending;
		const double Eps = 1e-5;

		// One frame: time, input, Start, Update, Invokes, coroutines, animations, triggers, LateUpdate, OnGUI,
		// end-of-frame coroutines, deferred destroys and scene loads.
		public static void Step(float deltaTime = 1f / 30f)
		{
			inFrame = true;
			Time.Advance(deltaTime);
			Input.NextFrame();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			// No FixedUpdate is ever called, and triggers are checked after Update, whereas Unity
			// runs its physics step and trigger messages before Update.
			RunPhase("Update");
			RunInvokes();
			ResumeRoutines(false);
			Animation.Tick();
			ParticleSystem.Tick();
			Physics.CheckTriggers();
			RunPhase("LateUpdate");
			// OnGUI is called once per frame here; Unity calls it for each GUI event, at least
			// layout and repaint.
			RunPhase("OnGUI");
			ResumeRoutines(true);
			ProcessDestroys();
			inFrame = false;
			if (sceneLoadPending) { sceneLoadPending = false; LoadScene(); }
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}

		// For tests: drops every object (kept ones too) without callbacks and clears time, input and records.
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			sceneLoadPending = false;
			Time.ResetClock();
			Input.ResetState();
			Physics.touching.Clear();
			AudioSource.played.Clear();
			AudioListener.volume = 1f;
			Application.openedURLs.Clear();
			Resources.Unload();
		}

		// Sends a message (e.g. "OnApplicationPause", true) to every active object, as the engine does for app events.
		public static void Broadcast(string methodName, object value = null)
		{
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) Send(g, methodName, value, true);
		}

		static bool Live(Behaviour b) => !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy;

		static void RunPhase(string phase)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) { MethodInfo m = Find(b.GetType(), phase, null, false); if (m != null) Invoke(b, m, null); }
		}

		// ---- reflection ----
		static readonly Dictionary<(Type, string, Type, bool), MethodInfo> methodCache = new Dictionary<(Type, string, Type, bool), MethodInfo>();

		// A method by name (any visibility, base classes too): with an argument, a one-parameter method taking it,
		// else a parameterless one; without, a parameterless one, else one taking a reference type (passed null).
		static MethodInfo Find(Type type, string name, Type argType, bool hasArg)
		{
			var key = (type, name, argType, hasArg);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) none ??= m;
					else if (ps.Length == 1 && one == null && (argType != null ? ps[0].ParameterType.IsAssignableFrom(argType) : !ps[0].ParameterType.IsValueType)) one = m;
				}
			found = hasArg && argType != null ? one ?? none : none ?? (hasArg ? one : null);
			methodCache[key] = found;
			return found;
		}

		static object Invoke(object target, MethodInfo m, object value)
		{
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
				// Any method called this way that returns an IEnumerator starts as a coroutine,
				// including Update and LateUpdate, which Unity rejects with an error.
				if (r is IEnumerator e && target is MonoBehaviour mb && m.Name != "GetEnumerator") StartRoutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static void Call(object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, null, false);
			if (m != null) Invoke(target, m, null);
		}

		// For StartCoroutine(name, value) and Invoke: returns what the method returned, without starting it.
		internal static object CallMethod(MonoBehaviour target, string name, object value, bool hasArg, out bool found)
		{
			MethodInfo m = Find(target.GetType(), name, value?.GetType(), hasArg);
			found = m != null;
			if (m == null) return null;
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static bool Send(GameObject g, string name, object value, bool requireActive)
		{
			if (requireActive && !g.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Find(c.GetType(), name, value?.GetType(), true);
				if (m != null) { any = true; Invoke(c, m, value); }
			}
			return any;
		}

		// ---- lifecycle ----
		internal static Component AddComponent(GameObject g, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (g.activeInHierarchy) Awaken(c);
			return c;
		}

		static void Awaken(Component c)
		{
			if (!(c is Behaviour b)) return;
			if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour) Call(b, "Awake"); }
			if (!b.enabled || b.destroyed || !b.go.activeInHierarchy) return;
			if (b is MonoBehaviour) Call(b, "OnEnable");
			else if (b is Animation a) a.AutoPlay();
		}

		internal static void ActivationChanged(GameObject g, bool active)
		{
			if (active) Activate(g); else Deactivate(g);
		}

		static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (!c.destroyed && g.activeInHierarchy) Awaken(c);
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf && g.activeInHierarchy) Activate(t.gameObject);
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed)
				{
					StopRoutines(b, r => true);
					if (b.awoken && b.enabled) Call(b, "OnDisable");
				}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (b is MonoBehaviour) Call(b, enabled ? "OnEnable" : "OnDisable");
			else if (b is Animation a && enabled) a.AutoPlay();
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float t) => pendingDestroy.Add(new KeyValuePair<Object, double>(o, Time.timeD + t));

		static void ProcessDestroys()
		{
			while (true)
			{
				int i = pendingDestroy.FindIndex(p => Time.timeD >= p.Value - Eps);
				if (i < 0) return;
				Object o = pendingDestroy[i].Key;
				pendingDestroy.RemoveAt(i);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (g.activeInHierarchy) Deactivate(g);
				DestroyTree(g);
				g.transform.parent?.children.Remove(g.transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour b)
				{
					StopRoutines(b, r => true);
					if (b.awoken && b.enabled && c.go.activeInHierarchy) Call(b, "OnDisable");
					if (b.awoken) Call(b, "OnDestroy");
					invokes.RemoveAll(i => i.owner == b);
					behaviours.Remove(b);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour b)
				{
					if (b.awoken) Call(b, "OnDestroy");
					invokes.RemoveAll(i => i.owner == b);
					behaviours.Remove(b);
				}
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			objects.Remove(g);
			foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
		}

		// ---- scenes ----
		internal static void LoadScene()
		{
			if (inFrame) { sceneLoadPending = true; return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keep) DestroyNow(g);
			sceneBuilder?.Invoke();
		}

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = name };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			c.waitKind = 0; c.waitOn = null;
			// Any other yielded value resumes on the next frame, as null does; Unity resumes
			// WaitForFixedUpdate after the physics step and waits on an AsyncOperation until it
			// completes.
			switch (c.routine.Current)
			{
				case WaitForSeconds w: c.waitKind = 1; c.until = Time.timeD + w.seconds; break;
				case WaitForEndOfFrame _: c.waitKind = 3; break;
				case Coroutine inner: if (!inner.done) { c.waitKind = 4; c.waitOn = inner; } break;
				case CustomYieldInstruction y: c.waitKind = 2; c.waitOn = y; break;
				case IEnumerator e:
					Coroutine sub = StartRoutine(c.owner, e, null);
					if (sub != null && !sub.done) { c.waitKind = 4; c.waitOn = sub; }
					break;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			routines.Remove(c);
			foreach (Coroutine w in routines.ToArray())
				if (!w.done && w.waitKind == 4 && w.waitOn == c) Advance(w);
		}

		static void ResumeRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				bool due = endOfFrame ? c.waitKind == 3
					: c.lastFrame < Time.frameCount && (c.waitKind == 0
						|| c.waitKind == 1 && Time.timeD >= c.until - Eps
						|| c.waitKind == 2 && !((CustomYieldInstruction)c.waitOn).keepWaiting);
				if (due) Advance(c);
			}
		}

		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in routines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; routines.Remove(c); }
		}

		// ---- Invoke ----
		internal sealed class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeD + time, rate = rate });

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || Time.timeD < i.at - Eps) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, 1e-4);
				CallMethod(i.owner, i.method, null, false, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = original is Material mat ? new Material(mat) : original.ShallowClone();
				copy.id = Object.NewId();
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Transform st = src.transform;
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.localPosition = st.position; rt.localRotation = st.rotation;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
			if (root.activeInHierarchy) Activate(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelfFlag = src.activeSelfFlag;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.go = g;
				g.components.Add(d);
				if (d is Behaviour db) db.SetEnabledRaw(((Behaviour)c).enabled);
				if (d is MonoBehaviour mb) behaviours.Add(mb);
				map[c] = d;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, map).transform.AttachRaw(g.transform);
			return g;
		}

		// Copies what the engine would serialize: engine types all their fields; others their public fields of
		// serializable types. References into the cloned hierarchy are remapped.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					// Non-public fields of game types are skipped, including those marked with
					// SerializeField, which Unity's Instantiate copies; in a cloned component they
					// keep the values its constructor gave.
					if (!engine && !(f.IsPublic && Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			// A null array, list or serializable class field stays null in the copy; Unity's
			// serializer would give it an empty or new instance.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 7) return null;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (!Serializable(t)) return v;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
