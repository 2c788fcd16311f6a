// Stand-in for the engine's Transform (hierarchy, local/world position, rotation, scale): not the engine, just what
// src/ calls, enough for the game to run headless.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentT == null ? lp : parentT.TransformPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Scales are multiplied per axis, ignoring parent rotation, so under a rotated,
		/// non-uniformly scaled parent this value and TransformPoint differ from Unity, which
		/// derives them from the full world matrix, skew included.
		/// </summary>
		public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		// A direct child by name, or a path "a/b" below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			AttachRaw(p);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				ls = p == null ? ws : Div(ws, p.lossyScale);
			}
			bool now = go.activeInHierarchy;
			if (was != now) EngineHost.ActivationChanged(go, now);
		}
		internal void AttachRaw(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x != 0 ? a.x / b.x : 0, b.y != 0 ? a.y / b.y : 0, b.z != 0 ? a.z / b.z : 0);
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = lr * q; else rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		/// <summary>
		/// Enumerates a copy of the child list taken when iteration starts, whereas Unity reads
		/// children by live index, so reparenting inside a foreach behaves differently here.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
