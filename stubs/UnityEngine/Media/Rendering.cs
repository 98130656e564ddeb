// Stand-in for Unity's rendering API (UnityEngine): Shader, Material, Renderer(s), Light, RenderSettings, TextMesh, GL, Gizmos; values kept, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Values set on shaders, materials, renderers, lights and gizmos are only stored in
	/// dictionaries and fields, and nothing is drawn, unlike Unity, which renders with them.
	/// </summary>
	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		internal static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		internal Shader(string name) { this.name = name; }

		// Every shader name is known here (there are no shader assets); the same name gives the same Shader.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!shaders.TryGetValue(name, out s) || s == null)
				shaders[name] = s = new Shader(name);
			return s;
		}

		public static void SetGlobalTexture(string propertyName, Texture tex) { globals[propertyName] = tex; }
		public static void SetGlobalColor(string propertyName, Color color) { globals[propertyName] = color; }
		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { globals[propertyName] = vec; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.props) props[p.Key] = p.Value;
		}
		// Unity 3's material from shader source: the shader is named by its first quoted string.
		public Material(string contents)
		{
			string n = "";
			int a = contents != null ? contents.IndexOf('"') : -1;
			int b = a >= 0 ? contents.IndexOf('"', a + 1) : -1;
			if (b > a) n = contents.Substring(a + 1, b - a - 1);
			shader = Shader.Find(n);
			name = n;
		}

		T Get<T>(string key, T fallback)
		{
			object v;
			return props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetVector(string propertyName, Vector4 vector) { props[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }

		/// <summary>
		/// Unity counts the passes of the material's shader, while this stub always reports one,
		/// and SetPass here only checks the index range and activates nothing.
		/// </summary>
		public int passCount { get { return 1; } }
		public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}

		// As in Unity, the first use of material/materials gives this renderer its own copies.
		public Material material
		{
			get
			{
				if (shared.Length == 0) shared = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } };
				Instance();
				return shared[0];
			}
			set { if (shared.Length == 0) shared = new Material[1]; Instance(); shared[0] = value; }
		}

		public Material[] materials
		{
			get { Instance(); return (Material[])shared.Clone(); }
			set { shared = value != null ? (Material[])value.Clone() : new Material[0]; instanced = true; }
		}

		void Instance()
		{
			if (instanced) return;
			for (int i = 0; i < shared.Length; i++)
				if (shared[i] != null)
					shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
			instanced = true;
		}

		protected virtual Mesh BoundsMesh()
		{
			MeshFilter f = GetComponent(typeof(MeshFilter)) as MeshFilter;
			return f != null ? f.sharedMesh : null;
		}

		// World box of the mesh (a unit cube when there is none).
		public Bounds bounds
		{
			get
			{
				Mesh m = BoundsMesh();
				Bounds local = m != null ? m.bounds : new Bounds(Vector3.zero, Vector3.one);
				return WorldBounds(transform, local.center, local.size);
			}
		}

		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 e = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
			for (int i = 1; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		protected internal override void EngineCloned(Component original)
		{
			shared = (Material[])shared.Clone();
			instanced = false;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
		public SkinQuality quality = SkinQuality.Auto;
		public bool updateWhenOffscreen;
		protected override Mesh BoundsMesh() { return sharedMesh; }
		protected internal override void EngineCloned(Component original)
		{
			base.EngineCloned(original);
			bones = (Transform[])bones.Clone();
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public sealed class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		internal static void ResetAll() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); }
	}

	// Immediate-mode drawing: calls are accepted and draw nothing.
	public sealed class GL
	{
		public const int QUADS = 7;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void TexCoord2(float x, float y) { }
		public static void MultiTexCoord2(int unit, float x, float y) { }
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}

	// Editor gizmos: values kept, nothing drawn.
	public sealed class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		internal static void ResetAll() { color = Color.white; matrix = Matrix4x4.identity; }
	}
}
