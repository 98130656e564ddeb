/*
 * Faces the object toward the main camera each LateUpdate, in the editor too. oneShot removes the
 * component after its first pass, which leaves that orientation fixed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Library/3D/Camera Facing Billboard")]
[ExecuteInEditMode()]
public class CameraFacingBillboard : MonoBehaviour
{
	public bool yOnly;

	public bool oneShot;

	public CameraFacingBillboard()
	{
		yOnly = false;
		oneShot = false;
	}

	public virtual void LateUpdate()
	{
		if (yOnly)
		{
			Vector3 vector = (transform.position - Camera.main.transform.position);
			// Only the vertical difference is kept, so the look point sits at the camera's x and
			// z, and the object turns only about y.
			vector.x = vector.z = 0f;
			transform.LookAt(vector + Camera.main.transform.position);
		}
		else
		{
			transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
		}
		if (oneShot)
		{
			UnityEngine.Object.Destroy(this);
		}
	}
}
