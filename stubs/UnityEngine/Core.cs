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
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && (object)a == b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;

		internal Object ShallowClone() => (Object)MemberwiseClone();

		public static void Destroy(Object obj, float t = 0f) { if ((object)obj != null) EngineHost.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) EngineHost.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if ((object)go != null) go.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null, false, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineHost.Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent, true, position, rotation);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.FindAll(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
		public static Object[] FindObjectsOfType(Type type) => EngineHost.FindAll(type).ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keep;
		readonly Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types) : this(name, true)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			EngineHost.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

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
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (Component c in components) if (c.GetType().Name == type) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }
		public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c)).ToArray();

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
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default;
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!EngineHost.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>()) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy && (g.name == name || (name.Contains("/") && g.Path().EndsWith(name.TrimStart('/')))))
					return g;
			return null;
		}
		string Path() => tr.parent == null ? name : tr.parent.gameObject.Path() + "/" + name;
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			EngineHost.objects.FindAll(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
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
		public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.Call(so, "Awake");
			EngineHost.Call(so, "OnEnable");
			return so;
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild => false;
		static void Write(LogType type, string msg, string trace = "")
		{
			(type == LogType.Log ? Console.Out : Console.Error).WriteLine(msg);
			Application.RaiseLog(msg, trace, type);
		}
		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null");
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null");
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
	}

	// Editor attributes: only markers here.
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } public RequireComponent(Type type, Type type2) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
}
