/*
 * Merges the skinned meshes under this object's direct children into the first child's renderer at
 * Start. Start collects one SkinnedMeshRenderer per child. It then folds each later one into a
 * fresh mesh built from the running result, so vertex data, triangles, bone weights, bind poses
 * and bones build up in child order. The GameObject holding each merged renderer is destroyed.
 * There must be at least one child, and each child needs a SkinnedMeshRenderer somewhere below it.
 */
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
		// Triangles and bone weights are offset by the base's vertex and bone counts. The bone
		// count is read here, before baseSMR.bones is extended below, so it is the count from
		// before the merge. Example: a base with 100 vertices and 20 bones shifts added indices by
		// 100 and 20.
		newMesh.triangles = ArrayHelpers.ConcatTriangles(baseMesh.triangles, baseMesh.vertices.Length, addMesh.triangles);
		newMesh.boneWeights = ArrayHelpers.ConcatBoneWeights(baseMesh.boneWeights, baseSMR.bones.Length, addMesh.boneWeights);
		newMesh.bindposes = ArrayHelpers.Concat(baseMesh.bindposes, addMesh.bindposes);
		int length = addMesh.bindposes.Length;
		for (int i = 0; i < length; i = checked(i + 1))
		{
			// Mesh array properties return copies, so each change is written back through the
			// setter.
			Matrix4x4[] bindposes = newMesh.bindposes;
			bindposes[RuntimeServices.NormalizeArrayIndex(bindposes, checked(i + baseMesh.bindposes.Length))] = bindposes[RuntimeServices.NormalizeArrayIndex(bindposes, checked(i + baseMesh.bindposes.Length))] * transform.root.localToWorldMatrix;
			newMesh.bindposes = bindposes;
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
			skinnedMeshes[RuntimeServices.NormalizeArrayIndex(skinnedMeshes, num)] = skinnedMeshRenderers[RuntimeServices.NormalizeArrayIndex(skinnedMeshRenderers, num)].sharedMesh;
			num = checked(num + 1);
		}
		// baseMesh moves on to each new mesh, while baseSMR stays the first child's renderer.
		Mesh baseMesh = skinnedMeshes[0];
		SkinnedMeshRenderer baseSMR = skinnedMeshRenderers[0];
		for (num = 1; num < Extensions.get_length(skinnedMeshes); num = checked(num + 1))
		{
			Mesh newMesh = new Mesh();
			Mesh addMesh = skinnedMeshes[RuntimeServices.NormalizeArrayIndex(skinnedMeshes, num)];
			SkinnedMeshRenderer addSMR = skinnedMeshRenderers[RuntimeServices.NormalizeArrayIndex(skinnedMeshRenderers, num)];
			ConcatenateSkinnedMeshes(newMesh, baseMesh, baseSMR, addMesh, addSMR);
			baseMesh = newMesh;
		}
		baseSMR.updateWhenOffscreen = true;
		baseSMR.quality = quality;
	}
}
