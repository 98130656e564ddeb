using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CombineSkinnedMeshes : MonoBehaviour
{
	public SkinQuality quality;

	private Mesh[] skinnedMeshes;

	private SkinnedMeshRenderer[] skinnedMeshRenderers;

	public CombineSkinnedMeshes()
	{
		quality = SkinQuality.Bone2;
	}

	public virtual void ConcatenateSkinnedMeshes(Mesh newMesh, Mesh baseMesh, SkinnedMeshRenderer baseSMR, Mesh addMesh, SkinnedMeshRenderer addSMR)
	{
		newMesh.vertices = ArrayHelpers.Concat(baseMesh.vertices, addMesh.vertices);
		newMesh.normals = ArrayHelpers.Concat(baseMesh.normals, addMesh.normals);
		newMesh.tangents = ArrayHelpers.Concat(baseMesh.tangents, addMesh.tangents);
		newMesh.uv = ArrayHelpers.Concat(baseMesh.uv, addMesh.uv);
		newMesh.uv2 = ArrayHelpers.Concat(baseMesh.uv2, addMesh.uv2);
		newMesh.triangles = ArrayHelpers.ConcatTriangles(baseMesh.triangles, baseMesh.vertices.Length, addMesh.triangles);
		newMesh.boneWeights = ArrayHelpers.ConcatBoneWeights(baseMesh.boneWeights, baseSMR.bones.Length, addMesh.boneWeights);
		newMesh.bindposes = ArrayHelpers.Concat(baseMesh.bindposes, addMesh.bindposes);
		int length = addMesh.bindposes.Length;
		for (int i = 0; i < length; i = checked(i + 1))
		{
			Matrix4x4[] matrix4x4Array = newMesh.bindposes;
			Matrix4x4[] matrix4x4Array1 = newMesh.bindposes;
			matrix4x4Array[RuntimeServices.NormalizeArrayIndex(matrix4x4Array, checked(i + baseMesh.bindposes.Length))] = matrix4x4Array1[RuntimeServices.NormalizeArrayIndex(matrix4x4Array1, checked(i + baseMesh.bindposes.Length))] * transform.root.localToWorldMatrix;
			newMesh.bindposes = matrix4x4Array;
		}
		baseSMR.bones = ArrayHelpers.Concat(baseSMR.bones, addSMR.bones);
		baseSMR.sharedMesh = newMesh;
		UnityEngine.Object.Destroy(addSMR.gameObject);
	}

	public virtual void Start()
	{
		skinnedMeshRenderers = new SkinnedMeshRenderer[transform.childCount];
		skinnedMeshes = new Mesh[transform.childCount];
		int num = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)RuntimeServices.Coerce(enumerator.Current, typeof(Transform));
			skinnedMeshRenderers[RuntimeServices.NormalizeArrayIndex(skinnedMeshRenderers, num)] = (SkinnedMeshRenderer)RuntimeServices.Coerce(child.GetComponentInChildren(typeof(SkinnedMeshRenderer)), typeof(SkinnedMeshRenderer));
			UnityRuntimeServices.Update(enumerator, child);
			Mesh[] meshArray = skinnedMeshes;
			int num1 = RuntimeServices.NormalizeArrayIndex(meshArray, num);
			SkinnedMeshRenderer[] skinnedMeshRendererArray = skinnedMeshRenderers;
			meshArray[num1] = skinnedMeshRendererArray[RuntimeServices.NormalizeArrayIndex(skinnedMeshRendererArray, num)].sharedMesh;
			num = checked(num + 1);
		}
		Mesh mesh = skinnedMeshes[0];
		SkinnedMeshRenderer skinnedMeshRenderer = skinnedMeshRenderers[0];
		Mesh mesh1 = null;
		SkinnedMeshRenderer skinnedMeshRenderer1 = null;
		for (num = 1; num < Extensions.get_length(skinnedMeshes); num = checked(num + 1))
		{
			Mesh mesh2 = new Mesh();
			Mesh[] meshArray1 = skinnedMeshes;
			mesh1 = meshArray1[RuntimeServices.NormalizeArrayIndex(meshArray1, num)];
			SkinnedMeshRenderer[] skinnedMeshRendererArray1 = skinnedMeshRenderers;
			skinnedMeshRenderer1 = skinnedMeshRendererArray1[RuntimeServices.NormalizeArrayIndex(skinnedMeshRendererArray1, num)];
			ConcatenateSkinnedMeshes(mesh2, mesh, skinnedMeshRenderer, mesh1, skinnedMeshRenderer1);
			mesh = mesh2;
		}
		skinnedMeshRenderer.updateWhenOffscreen = true;
		skinnedMeshRenderer.quality = quality;
	}
}
