// Stand-in for Unity's Mesh and MeshFilter (UnityEngine): the mesh arrays are kept for real (copies in and out, as Unity).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's Mesh also has colors, subMeshCount, SetTriangles and RecalculateNormals. This
	/// non-partial class lacks them.
	/// </summary>
	public class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0], m_normals = new Vector3[0];
		Vector4[] m_tangents = new Vector4[0];
		Vector2[] m_uv = new Vector2[0], m_uv2 = new Vector2[0];
		int[] m_triangles = new int[0];
		BoneWeight[] m_boneWeights = new BoneWeight[0];
		Matrix4x4[] m_bindposes = new Matrix4x4[0];
		Bounds m_bounds;

		public Mesh() { name = ""; }

		static T[] Copy<T>(T[] a) { return a != null ? (T[])a.Clone() : new T[0]; }

		public Vector3[] vertices { get { return Copy(m_vertices); } set { m_vertices = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return Copy(m_normals); } set { m_normals = Copy(value); } }
		public Vector4[] tangents { get { return Copy(m_tangents); } set { m_tangents = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_uv); } set { m_uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(m_uv2); } set { m_uv2 = Copy(value); } }
		/// <summary>
		/// Unity logs an error and rejects triangle indices that point past the vertex array. This
		/// setter stores any indices unchecked.
		/// </summary>
		public int[] triangles { get { return Copy(m_triangles); } set { m_triangles = Copy(value); } }
		public BoneWeight[] boneWeights { get { return Copy(m_boneWeights); } set { m_boneWeights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return Copy(m_bindposes); } set { m_bindposes = Copy(value); } }
		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }
		public int vertexCount { get { return m_vertices.Length; } }

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { m_bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			foreach (Vector3 v in m_vertices) b.Encapsulate(v);
			m_bounds = b;
		}

		public void Clear()
		{
			m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_tangents = new Vector4[0];
			m_uv = new Vector2[0]; m_uv2 = new Vector2[0]; m_triangles = new int[0];
			m_boneWeights = new BoneWeight[0]; m_bindposes = new Matrix4x4[0];
			m_bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		internal Mesh Duplicate()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.m_vertices = m_vertices; m.m_normals = m_normals; m.m_tangents = m_tangents; m.m_uv = m_uv; m.m_uv2 = m_uv2;
			m.m_triangles = m_triangles; m.m_boneWeights = m_boneWeights; m.m_bindposes = m_bindposes;
			m.m_bounds = m_bounds;
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool instanced;

		public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }

		// As in Unity, mesh gives this filter its own copy on first use.
		public Mesh mesh
		{
			get
			{
				if (shared == null) { shared = new Mesh(); instanced = true; }
				else if (!instanced) { shared = shared.Duplicate(); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}

		protected internal override void EngineCloned(Component original) { instanced = false; }
	}
}
