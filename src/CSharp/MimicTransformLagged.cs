/*
 * Eases this object's position and rotation toward a target each Update, at rates set by the two
 * speeds. With no target it does nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Library/3D/Mimic Transform Lagged")]
public class MimicTransformLagged : MonoBehaviour
{
	public Transform mimicTransform;

	public bool mimicPosition;

	public float mimicPositionSpeed;

	public bool mimicRotation;

	public float mimicRotationSpeed;

	private Transform transformC;

	public MimicTransformLagged()
	{
		mimicPosition = true;
		mimicPositionSpeed = 1f;
		mimicRotation = true;
		mimicRotationSpeed = 1f;
	}

	public virtual void Awake()
	{
		transformC = transform;
	}

	public virtual void Update()
	{
		if (!mimicTransform)
		{
			return;
		}
		if (mimicPosition)
		{
			// Speed times deltaTime is the share of the gap closed per frame, so 1 at 0.02 s
			// closes 2%. A speed of 99 or more snaps straight to the target.
			if (mimicPositionSpeed < 99f)
			{
				transformC.position = Vector3.Lerp(transformC.position, mimicTransform.position, mimicPositionSpeed * Time.deltaTime);
			}
			else
			{
				transformC.position = mimicTransform.position;
			}
		}
		if (mimicRotation)
		{
			if (mimicRotationSpeed < 99f)
			{
				transformC.rotation = Quaternion.Slerp(transformC.rotation, mimicTransform.rotation, mimicRotationSpeed * Time.deltaTime);
			}
			else
			{
				transformC.rotation = mimicTransform.rotation;
			}
		}
	}

	public virtual void SetSpeeds(object positionSpeed, object rotationSpeed)
	{
		// Both boxed arguments are unboxed to float.
		mimicPositionSpeed = RuntimeServices.UnboxSingle(positionSpeed);
		mimicRotationSpeed = RuntimeServices.UnboxSingle(rotationSpeed);
	}
}
