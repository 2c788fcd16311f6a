// Stand-in for the engine's physics queries: box colliders as world boxes, rays against them, and trigger enter
// messages when two enabled colliders start to overlap. Not the engine, just what src/ calls, enough to run headless.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		// The world box around the transformed corners.
		public override Bounds bounds
		{
			// This box is computed even for a disabled collider or an inactive object, whereas the
			// engine gives an empty box in those cases.
			get
			{
				Transform t = transform;
				Vector3 h = size * 0.5f, lo = Vector3.zero, hi = Vector3.zero;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
					lo = i == 0 ? p : Vector3.Min(lo, p);
					hi = i == 0 ? p : Vector3.Max(hi, p);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		static List<Collider> Active(int layerMask)
		{
			var l = new List<Collider>();
			foreach (GameObject g in EngineHost.objects)
				if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
					foreach (Component c in g.components)
						if (c is Collider col && col.enabled && !col.destroyed) l.Add(col);
			return l;
		}

		// Slab test; a box holding the origin is not hit, as in the engine.
		static bool HitBox(Vector3 o, Vector3 d, Bounds b, out float dist)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			dist = 0;
			Vector3 lo = b.min, hi = b.max;
			for (int a = 0; a < 3; a++)
			{
				if (Mathf.Abs(d[a]) < 1e-8f) { if (o[a] < lo[a] || o[a] > hi[a]) return false; continue; }
				float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Mathf.Max(tmin, t1);
				tmax = Mathf.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0) return false;
			dist = tmin;
			return true;
		}

		static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Active(layerMask))
				if (HitBox(origin, d, c.bounds, out float dist) && dist <= maxDistance)
					hits.Add(new RaycastHit { point = origin + d * dist, distance = dist, collider = c });
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default;
			return hits.Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

		// Pairs overlapping at the last check, by instance ids.
		internal static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

		/// <summary>
		/// Any two enabled colliders on different objects that begin to overlap get OnTriggerEnter
		/// here, and nothing else is sent. The engine instead needs a trigger collider and a
		/// Rigidbody, and it also sends stay and exit messages.
		/// </summary>
		internal static void CheckTriggers()
		{
			List<Collider> cols = Active(-1);
			var boxes = new List<(Collider c, Bounds b)>();
			foreach (Collider c in cols) boxes.Add((c, c.bounds));
			boxes.Sort((a, b) => a.b.min.x.CompareTo(b.b.min.x));
			var now = new HashSet<(int, int)>();
			var entered = new List<(Collider, Collider)>();
			const float e = 1e-4f;
			for (int i = 0; i < boxes.Count; i++)
			{
				Bounds a = boxes[i].b;
				for (int j = i + 1; j < boxes.Count && boxes[j].b.min.x < a.max.x - e; j++)
				{
					Bounds b = boxes[j].b;
					if (boxes[i].c.gameObject == boxes[j].c.gameObject) continue;
					if (a.min.y < b.max.y - e && a.max.y > b.min.y + e && a.min.z < b.max.z - e && a.max.z > b.min.z + e && a.max.x > b.min.x + e)
					{
						int x = boxes[i].c.id, y = boxes[j].c.id;
						var key = x < y ? (x, y) : (y, x);
						now.Add(key);
						if (!touching.Contains(key)) entered.Add((boxes[i].c, boxes[j].c));
					}
				}
			}
			touching.Clear();
			touching.UnionWith(now);
			foreach (var (a, b) in entered)
			{
				if (a && b) EngineHost.Send(a.gameObject, "OnTriggerEnter", b, false);
				if (a && b) EngineHost.Send(b.gameObject, "OnTriggerEnter", a, false);
			}
		}
	}
}
