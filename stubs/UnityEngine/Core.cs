// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, ScriptableObject, attributes,
// Debug): not the engine, just what src/ calls, enough for the game to run headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal static int NewId() => ++nextId;
		internal int id = NewId();
		internal bool destroyed;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;

		internal Object ShallowClone() => (Object)MemberwiseClone();

		public static void Destroy(Object obj, float t = 0f) { if ((object)obj != null) EngineHost.ScheduleDestroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Marks the root of the object's hierarchy as kept, even for a child; Unity only
			// accepts a root object and warns otherwise.
			if ((object)go != null) go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original);

		// Only components on active objects, as in the engine.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are searched, so with T as GameObject or a ScriptableObject type the
			// array is always empty, unlike Unity.
			var l = new List<T>();
			foreach (GameObject g in EngineHost.objects)
				if (g.activeInHierarchy) foreach (Component c in g.components) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep;
		readonly Transform tr;

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			EngineHost.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted; Unity throws when set to a tag not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.ActivationChanged(this, now);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => EngineHost.AddComponent(this, type);

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> l)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			foreach (Component c in g.components) if (c is T t) l.Add(t);
			foreach (Transform child in g.tr.children.ToArray()) Collect(child.gameObject, includeInactive, l);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!EngineHost.Send(this, methodName, value, true))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken;
		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (awoken && go != null && go.activeInHierarchy) EngineHost.EnabledChanged(this, value);
			}
		}
		internal void SetEnabledRaw(bool value) => enabledFlag = value;
	}

	public class ScriptableObject : Object { }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, string msg, string trace = "")
		{
			(type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Exception ? msg + "\n" + trace : msg);
			Application.RaiseLog(msg, trace, type);
		}
		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
		public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
	}

	// Editor attributes: only markers here.
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// min and max are dropped here; Unity's attribute keeps them as fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
