using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public float distance;

	public float height;

	public float heightDamping;

	public float rotationDamping;

	public float cameraGroundOffset;

	public SmoothFollow()
	{
		distance = 10f;
		height = 5f;
		heightDamping = 2f;
		rotationDamping = 3f;
		cameraGroundOffset = 5f;
	}

	public virtual void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		float single = target.eulerAngles.y;
		float single1 = target.position.y + height;
		float single2 = transform.eulerAngles.y;
		float single3 = transform.position.y;
		single2 = Mathf.LerpAngle(single2, single, rotationDamping * Time.deltaTime);
		single3 = Mathf.Lerp(single3, single1, heightDamping * Time.deltaTime);
		Quaternion quaternion = Quaternion.Euler(0, single2, 0);
		transform.position = target.position;
		transform.position -= quaternion * Vector3.forward * distance;
		float single4 = single3;
		Vector3 vector3 = transform.position;
		vector3.y = single4;
		transform.position = vector3;
		transform.LookAt(target);
	}
}
