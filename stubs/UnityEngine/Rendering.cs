// Stand-in for the engine's cameras, renderers and art types (meshes, materials, textures, sprites, lights, lines,
// particles): not the engine, just what src/ calls, enough for the game to run headless. Art is blank data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float[] layerCullDistances { get; set; } = new float[32];
		public Color backgroundColor { get; set; }
		public float aspect => (float)Screen.width / Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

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
		public static Camera[] allCameras => EngineHost.FindAll(typeof(Camera)).ConvertAll(o => (Camera)o).FindAll(c => c.enabled).ToArray();

		float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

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
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
		public void Render() { }
	}

	public class Renderer : Component
	{
		Material shared;
		[NonSerialized] bool instanced;
		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public int sortingOrder { get; set; }
		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		// Like the engine, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!instanced && shared != null) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		public Material[] materials { get => shared == null ? new Material[0] : new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
		public Material[] sharedMaterials { get => shared == null ? new Material[0] : new[] { shared }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Bounds b = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh shared;
		public Mesh sharedMesh { get => shared; set => shared = value; }
		public Mesh mesh { get => shared; set => shared = value; }
	}

	public class Mesh : Object
	{
		public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public void RecalculateBounds() { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale;
			offsets = new Dictionary<string, Vector2>(source.offsets);
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
		public void SetColor(string name, Color c) => colors[name] = c;
		public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
		public void SetFloat(string name, float value) => floats[name] = value;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels = new Color[0];
		Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		// Blank art: an empty PNG header stands for the encoded image.
		public byte[] EncodeToPNG() => new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows { get; set; }
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public bool useWorldSpace { get; set; } = true;
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetPosition(int index, Vector3 position) => points[index] = position;
		public Vector3 GetPosition(int index) => points[index];
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public Color32 color { get; set; }
			public float size { get; set; }
		}

		Particle[] alive = new Particle[0];
		bool playing;
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => playing;
		public bool isStopped => !playing;
		public int particleCount => alive.Length;
		public void Play() => playing = true;
		public void Play(bool withChildren) => playing = true;
		public void Stop() => playing = false;
		public void Stop(bool withChildren) => playing = false;
		public void Pause() => playing = false;
		public void Clear() => alive = new Particle[0];
		public void Emit(int count)
		{
			int n = alive.Length;
			Array.Resize(ref alive, n + count);
			for (int i = n; i < alive.Length; i++) alive[i] = new Particle { position = transform.position, lifetime = startLifetime, startLifetime = startLifetime, size = startSize };
		}
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, alive.Length);
			Array.Copy(alive, particles, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size)
		{
			alive = new Particle[size];
			Array.Copy(particles, alive, size);
		}
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static implicit operator Color32(Color c) => new Color32((byte)Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255), (byte)Mathf.RoundToInt(Mathf.Clamp01(c.a) * 255));
	}
}
