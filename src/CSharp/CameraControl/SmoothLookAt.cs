/*
 * Turns the object toward a target each LateUpdate. It either snaps with LookAt or slerps by
 * damping times deltaTime per frame; with no target it does nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
	public Transform target;

	public float damping;

	public bool smooth;

	public SmoothLookAt()
	{
		damping = 6f;
		smooth = true;
	}

	public virtual void LateUpdate()
	{
		if (target)
		{
			if (!smooth)
			{
				transform.LookAt(target);
			}
			else
			{
				Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
			}
		}
	}

	public virtual void Start()
	{
		// Freezes physics rotation so the rigidbody does not fight the scripted turning.
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
	}
}
