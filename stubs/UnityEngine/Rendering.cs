// Stand-in for the engine's cameras, renderers and art types (meshes, materials, sprites, lights, lines,
// particles): not the engine, just what src/ calls, enough for the game to run headless. Art is blank data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float near = 0.3f;
		public float fieldOfView { get; set; } = 60f;
		public float[] layerCullDistances { get; set; } = new float[32];
		float aspect => (float)Screen.width / Screen.height;

		// The first enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in EngineHost.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (Component c in g.components) if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		// A plain perspective: viewport (0,0) bottom left to (1,1) top right, z the depth along the view.
		float HalfHeight(float z) => z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z);
			return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 p = ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, near));
			return new Ray(p, p - transform.position);
		}
		/// <summary>
		/// This does nothing here, whereas the engine renders the camera's view when it is called.
		/// </summary>
		public void Render() { }
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool instanced;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		// Like the engine, the first read gives this renderer its own copy of the material it was given.
		public Material material
		{
			get
			{
				if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Shader : Object
	{
		/// <summary>
		/// This always returns a new shader with the given name, whereas the engine returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; color = source.color; mainTextureOffset = source.mainTextureOffset; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
	}

	public class Sprite : Object { }

	public class Texture2D : Object { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public enum LightShadows { None, Hard }

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// Both calls are ignored and nothing is stored, whereas the engine's LineRenderer keeps
		/// these positions and colours and draws with them.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { }
		public void SetColors(Color start, Color end) { }
	}

	// Particles leave the transform along its forward at startSpeed, 10 a second while playing, and live
	// startLifetime seconds.
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
		}

		List<Particle> alive = new List<Particle>();
		bool playing;
		double emitted;
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Clear() => alive.Clear();
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, alive.Count);
			alive.CopyTo(0, particles, 0, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size)
		{
			alive.Clear();
			for (int i = 0; i < size; i++) alive.Add(particles[i]);
		}

		internal static void Tick()
		{
			float dt = Time.deltaTime;
			foreach (GameObject g in EngineHost.objects.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is ParticleSystem ps)
						{
							for (int i = ps.alive.Count - 1; i >= 0; i--)
							{
								Particle p = ps.alive[i];
								p.position += p.velocity * dt;
								p.remainingLifetime -= dt;
								if (p.remainingLifetime <= 0) ps.alive.RemoveAt(i); else ps.alive[i] = p;
							}
							if (!ps.playing) continue;
							ps.emitted += dt * 10;
							for (; ps.emitted >= 1; ps.emitted--)
								ps.alive.Add(new Particle { position = ps.transform.position, velocity = ps.transform.forward * ps.startSpeed, remainingLifetime = ps.startLifetime });
						}
		}
	}
}
