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

	public static int[] ConcatTriangles(int[] arr1, int verts1Length, int[] arr2)
	{
		int[] length = new int[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			checked
			{
				length[RuntimeServices.NormalizeArrayIndex(length, j + arr1.Length)] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)] + verts1Length;
			}
		}
		return length;
	}

	public static BoneWeight[] ConcatBoneWeights(BoneWeight[] arr1, int bones1Length, BoneWeight[] arr2)
	{
		BoneWeight[] boneWeight = new BoneWeight[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
			checked
			{
				boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex0 = boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex0 + bones1Length;
			}
			checked
			{
				boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex1 = boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex1 + bones1Length;
			}
			checked
			{
				boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex2 = boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex2 + bones1Length;
			}
			checked
			{
				boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex3 = boneWeight[RuntimeServices.NormalizeArrayIndex(boneWeight, j + arr1.Length)].boneIndex3 + bones1Length;
			}
		}
		return boneWeight;
	}

	public static Matrix4x4[] Concat(Matrix4x4[] arr1, Matrix4x4[] arr2)
	{
		Matrix4x4[] length = new Matrix4x4[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return length;
	}

	public static Transform[] Concat(Transform[] arr1, Transform[] arr2)
	{
		Transform[] length = new Transform[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return length;
	}

	public static Vector2[] Concat(Vector2[] arr1, Vector2[] arr2)
	{
		Vector2[] length = new Vector2[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return length;
	}

	public static Vector3[] Concat(Vector3[] arr1, Vector3[] arr2)
	{
		Vector3[] length = new Vector3[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return length;
	}

	public static Vector4[] Concat(Vector4[] arr1, Vector4[] arr2)
	{
		Vector4[] length = new Vector4[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return length;
	}

	public static Color[] Concat(Color[] arr1, Color[] arr2)
	{
		Color[] length = new Color[checked(arr1.Length + arr2.Length)];
		for (int i = 0; i < arr1.Length; i = checked(i + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, i)] = arr1[RuntimeServices.NormalizeArrayIndex(arr1, i)];
		}
		for (int j = 0; j < arr2.Length; j = checked(j + 1))
		{
			length[RuntimeServices.NormalizeArrayIndex(length, checked(j + arr1.Length))] = arr2[RuntimeServices.NormalizeArrayIndex(arr2, j)];
		}
		return length;
	}
}
