/*
 * Copies a target transform's rotation and position onto this object every Update, fully or per
 * axis. It then adds an offset that turns with the target, plus a fixed world offset.
 * mimicTransform is read without a null check, so it must be assigned.
 */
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
			// With mimicRotation off, only the ticked Euler axes are copied and the others are set
			// to 0 before rotationOffset is added.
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
			// Last frame's offset is removed first so it is not added again on axes that are not
			// overwritten. Axes that are not copied keep their position without the offset.
			transform.position -= appliedOffset;
			if (mimicPositionX)
			{
				Vector3 position = transform.position;
				position.x = mimicTransform.position.x;
				transform.position = position;
			}
			if (mimicPositionY)
			{
				Vector3 position = transform.position;
				position.y = mimicTransform.position.y;
				transform.position = position;
			}
			if (mimicPositionZ)
			{
				Vector3 position = transform.position;
				position.z = mimicTransform.position.z;
				transform.position = position;
			}
		}
		// The local offset turns with the target: (0,0,1) with the target yawed 90 degrees becomes
		// (1,0,0).
		appliedOffset = mimicTransform.rotation * localPositionOffset + worldPositionOffset;
		transform.position += appliedOffset;
	}
}
