/*
 * Static helpers that join two arrays into a new one, first array's elements followed by the
 * second's, for building a combined mesh. The plain Concat overloads copy values unchanged.
 * ConcatTriangles and ConcatBoneWeights also shift the second array's entries by an offset, so its
 * indices still point at the right vertex or bone once the first set sits in front of them. Inputs
 * are not written to, a null array throws when its Length is read, and index arithmetic is
 * checked, so an overflowing sum throws OverflowException instead of wrapping.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ArrayHelpers
{
	public ArrayHelpers()
	{
	}

	/// <summary>
	/// Joins two triangle index lists. verts1Length must be the vertex count of the mesh that arr1
	/// indexes, because arr2's indices are shifted by it to reach arr2's vertices after they are
	/// appended. Example: arr1 {0,1,2}, verts1Length 4 and arr2 {0,2,3} give {0,1,2,4,6,7}.
	/// </summary>
	public static int[] ConcatTriangles(int[] arr1, int verts1Length, int[] arr2)
	{
		int[] result = new int[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			checked
			{
				// Slot j + arr1.Length places arr2 after arr1, and adding verts1Length rebases the
				// vertex index.
				result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)] + verts1Length;
			}
		}
		return result;
	}

	/// <summary>
	/// Joins per-vertex bone weights. bones1Length is the first renderer's bone count and is added
	/// to all four bone indices of each weight taken from arr2, so they refer to bones appended
	/// after the first set. The weight values stay the same. Example: with bones1Length 20, a
	/// boneIndex0 of 3 becomes 23.
	/// </summary>
	public static BoneWeight[] ConcatBoneWeights(BoneWeight[] arr1, int bones1Length, BoneWeight[] arr2)
	{
		BoneWeight[] result = new BoneWeight[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			// BoneWeight is a struct, so the element is copied in first and its indices are then
			// adjusted in place in result, leaving arr2 unchanged.
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
			checked
			{
				result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex0 = result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex0 + bones1Length;
			}
			checked
			{
				result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex1 = result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex1 + bones1Length;
			}
			checked
			{
				result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex2 = result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex2 + bones1Length;
			}
			checked
			{
				result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex3 = result[RuntimeServices.NormalizeArrayIndex(result, j + arr1.Length)].boneIndex3 + bones1Length;
			}
		}
		return result;
	}

	/// <summary>
	/// This and the remaining overloads do the same ordered copy for one element type, with a
	/// result length of arr1.Length + arr2.Length. Two empty arrays give an empty result.
	/// </summary>
	public static Matrix4x4[] Concat(Matrix4x4[] arr1, Matrix4x4[] arr2)
	{
		Matrix4x4[] result = new Matrix4x4[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return result;
	}

	public static Transform[] Concat(Transform[] arr1, Transform[] arr2)
	{
		Transform[] result = new Transform[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return result;
	}

	public static Vector2[] Concat(Vector2[] arr1, Vector2[] arr2)
	{
		Vector2[] result = new Vector2[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return result;
	}

	public static Vector3[] Concat(Vector3[] arr1, Vector3[] arr2)
	{
		Vector3[] result = new Vector3[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return result;
	}

	public static Vector4[] Concat(Vector4[] arr1, Vector4[] arr2)
	{
		Vector4[] result = new Vector4[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return result;
	}

	public static Color[] Concat(Color[] arr1, Color[] arr2)
	{
		Color[] result = new Color[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			result[RuntimeServices.NormalizeArrayIndex(result, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return result;
	}
}
