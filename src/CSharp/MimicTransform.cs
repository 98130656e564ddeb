using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Library/3D/Mimic Transform")]
public class MimicTransform : MonoBehaviour
{
	public Transform mimicTransform;

	public bool mimicPosition;

	public bool mimicPositionX;

	public bool mimicPositionY;

	public bool mimicPositionZ;

	public bool mimicRotation;

	public bool mimicRotationX;

	public bool mimicRotationY;

	public bool mimicRotationZ;

	public Vector3 localPositionOffset;

	public Vector3 worldPositionOffset;

	public Vector3 rotationOffset;

	private Transform transformC;

	private Vector3 appliedOffset;

	public MimicTransform()
	{
		mimicPosition = true;
		mimicPositionX = false;
		mimicPositionY = false;
		mimicPositionZ = false;
		mimicRotation = true;
		mimicRotationX = false;
		mimicRotationY = false;
		mimicRotationZ = false;
		localPositionOffset = Vector3.zero;
		worldPositionOffset = Vector3.zero;
		rotationOffset = Vector3.zero;
	}

	public virtual void Awake()
	{
		transformC = transform;
	}

	public virtual void Update()
	{
		if (!mimicRotation)
		{
			transform.eulerAngles = new Vector3((!mimicRotationX ? 0f : mimicTransform.eulerAngles.x), (!mimicRotationY ? 0f : mimicTransform.eulerAngles.y), (!mimicRotationZ ? 0f : mimicTransform.eulerAngles.z)) + rotationOffset;
		}
		else
		{
			Vector3 eulerAngles = mimicTransform.rotation.eulerAngles + rotationOffset;
			Quaternion rotation = transform.rotation;
			rotation.eulerAngles = eulerAngles;
			transform.rotation = rotation;
		}
		if (mimicPosition)
		{
			transform.position = mimicTransform.position;
		}
		else
		{
			transform.position -= appliedOffset;
			if (mimicPositionX)
			{
				float single = mimicTransform.position.x;
				Vector3 vector3 = transform.position;
				vector3.x = single;
				transform.position = vector3;
			}
			if (mimicPositionY)
			{
				float single1 = mimicTransform.position.y;
				Vector3 vector31 = transform.position;
				vector31.y = single1;
				transform.position = vector31;
			}
			if (mimicPositionZ)
			{
				float single2 = mimicTransform.position.z;
				Vector3 vector32 = transform.position;
				vector32.z = single2;
				transform.position = vector32;
			}
		}
		appliedOffset = mimicTransform.rotation * localPositionOffset + worldPositionOffset;
		transform.position += appliedOffset;
	}
}
