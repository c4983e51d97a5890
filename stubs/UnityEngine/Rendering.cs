// Stand-in for the engine's rendering types. Nothing is drawn: materials keep their properties by
// name, renderers their materials and bounds, text meshes their text, particle systems what they
// were told to emit, and the camera converts between screen and world with a plain perspective
// projection over Screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// This always returns a new Shader with the given name, whereas Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// The depth argument is dropped here, unlike Unity, which keeps it as the texture's depth
		/// buffer setting.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		bool created;
		public static RenderTexture active { get; set; }
		public bool useMipMap { get; set; }
		public bool isPowerOfTwo { get; set; }
		public bool Create() { return created = true; }
		public bool IsCreated() { return created; }
		public void Release() { created = false; }
		public void DiscardContents() { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var p in source.properties) properties[p.Key] = p.Value;
		}

		T Get<T>(string property, T otherwise) { object v; return properties.TryGetValue(property, out v) ? (T)v : otherwise; }
		public bool HasProperty(string property) { return properties.ContainsKey(property); }
		public Color GetColor(string property) { return Get(property, Color.white); }
		public void SetColor(string property, Color value) { properties[property] = value; }
		public float GetFloat(string property) { return Get(property, 0f); }
		public void SetFloat(string property, float value) { properties[property] = value; }
		public Vector4 GetVector(string property) { return Get(property, new Vector4()); }
		public void SetVector(string property, Vector4 value) { properties[property] = value; }
		public Texture GetTexture(string property) { return Get<Texture>(property, null); }
		public void SetTexture(string property, Texture value) { properties[property] = value; }
		public Vector2 GetTextureOffset(string property) { return Get(property + "_Offset", Vector2.zero); }
		public void SetTextureOffset(string property, Vector2 value) { properties[property + "_Offset"] = value; }
		public Vector2 GetTextureScale(string property) { return Get(property + "_Scale", Vector2.one); }
		public void SetTextureScale(string property, Vector2 value) { properties[property + "_Scale"] = value; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// These arrays are the mesh's own storage, so editing an element changes the mesh, whereas
		/// Unity's Mesh.vertices and its like return copies.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		/// <summary>
		/// A new mesh here has unit bounds around the origin until RecalculateBounds runs, whereas
		/// in Unity a new mesh's bounds are empty.
		/// </summary>
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);

		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 face = Vector3.Cross(b - a, c - a);
				for (int k = 0; k < 3; k++) n[triangles[i + k]] += face;
			}
			normals = n.Select(v => v.normalized).ToArray();
		}
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// Reading mesh here gives the very same instance as sharedMesh, whereas Unity's mesh
		/// getter makes the renderer's own copy of the shared mesh on first access.
		/// </summary>
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material((Shader)null) };
		bool ownMaterials;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new[] { value }; ownMaterials = false; }
		}
		/// The renderer's own copies of its materials, made on first use, as the engine does.
		public Material[] materials
		{
			get
			{
				if (!ownMaterials)
				{
					sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
					ownMaterials = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; ownMaterials = true; }
		}
		/// Setting it replaces the first slot only, as the engine does.
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { if (materials.Length > 0) materials[0] = value; else materials = new[] { value }; }
		}

		/// World bounds: the mesh's bounds (a unit box without a mesh) through the transform.
		public virtual Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Bounds local = filter != null && filter.mesh != null ? filter.mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Vector3 c = local.center, e = local.extents;
				var world = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
					world.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return world;
			}
		}

		internal override void OnCopied() { ownMaterials = false; }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		/// <summary>
		/// The widths and colours are dropped in this stub, whereas Unity keeps them for the line.
		/// </summary>
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class TrailRenderer : Renderer
	{
		public float time;
		public float startWidth, endWidth;
	}

	public class Font : Object { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool loop = true;
		/// What the engine would have drawn: the particles emitted so far.
		public int emitted { get; private set; }
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Emit(int count) { emitted += count; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPaused = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// Clear does nothing here, so emitted keeps its count, whereas Unity removes the live
		/// particles.
		/// </summary>
		public void Clear() { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = Color.black;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		/// Takes the other camera's settings; nothing is rendered.
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; orthographic = other.orthographic;
			orthographicSize = other.orthographicSize; depth = other.depth; cullingMask = other.cullingMask;
			targetTexture = other.targetTexture; renderingPath = other.renderingPath;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}
		public void RenderWithShader(Shader shader, string replacementTag) { }

		public static Camera main
		{
			// Besides a camera tagged "MainCamera", this stub also takes an enabled camera whose
			// object is named "Camera", which Unity does not.
			get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).enabled && (c.name == "Camera" || ((Camera)c).tag == "MainCamera")); }
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Half the view's height at distance 1.
		float HalfHeight { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// A screen point (pixels, z the distance in front of the camera) to world space.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Orthographic and orthographicSize are ignored by all the conversions here, whereas
			// Unity uses them when the camera is orthographic.
			Vector3 view = ScreenToView(p) * p.z;
			return transform.position + transform.rotation * view;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight, w = h * aspect;
			return new Vector3((view.x / view.z / w + 1) * 0.5f * Screen.width, (view.y / view.z / h + 1) * 0.5f * Screen.height, view.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			// The ray starts at the camera's position here, whereas Unity's ray starts on the near
			// clip plane.
			return new Ray(transform.position, transform.rotation * ScreenToView(p));
		}

		Vector3 ScreenToView(Vector3 p)
		{
			float h = HalfHeight, w = h * aspect;
			return new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, 1);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	/// A file's contents, made by the host.
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(byte[] bytes) { data = bytes; }
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		public static TextAsset FromFile(string path)
		{
			return new TextAsset(System.IO.File.ReadAllBytes(path)) { name = System.IO.Path.GetFileNameWithoutExtension(path) };
		}
		public byte[] bytes { get { return (byte[])data.Clone(); } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public class Collider : Component { public bool isTrigger; }
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class Rigidbody : Component { public bool isKinematic; public bool useGravity = true; }
}
