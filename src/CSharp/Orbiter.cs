/*
 * Moves this object in a circle around a target's position, about a fixed axis, at speed degrees
 * per second. It runs from whichever update callback the update field names.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Library/3D/Orbiter")]
public class Orbiter : MonoBehaviour
{
	public Transform target;

	public EnumOrbiterUpdate update;

	public float speed;

	public Vector3 axis;

	public bool preserveOrientation;

	private Transform transformC;

	public Orbiter()
	{
		speed = 10f;
		axis = Vector3.up;
		preserveOrientation = false;
	}

	public virtual void Start()
	{
		transformC = transform;
	}

	public virtual void Update()
	{
		if (update == EnumOrbiterUpdate.Update)
		{
			DoOrbit();
		}
	}

	public virtual void LateUpdate()
	{
		if (update == EnumOrbiterUpdate.LateUpdate)
		{
			DoOrbit();
		}
	}

	public virtual void FixedUpdate()
	{
		if (update == EnumOrbiterUpdate.FixedUpdate)
		{
			DoOrbit();
		}
	}

	private void DoOrbit()
	{
		if (!target)
		{
			return;
		}
		Quaternion rotation = transformC.rotation;
		// RotateAround also turns the object, so preserveOrientation restores the saved rotation
		// and only the position orbits. A speed of 10 completes a circle in 36 s.
		transformC.RotateAround(target.position, axis, speed * Time.deltaTime);
		if (preserveOrientation)
		{
			transformC.rotation = rotation;
		}
	}
}
