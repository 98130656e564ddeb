/*
 * Moves the object along its local x and z axes from the Horizontal and Vertical input axes,
 * scaled by speed per second.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[AddComponentMenu("Library/3D/Simple Movement")]
public class SimpleMovement : MonoBehaviour
{
	public float speed;

	public SimpleMovement()
	{
	}

	public virtual void Update()
	{
		transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * speed, 0, Input.GetAxis("Vertical") * Time.deltaTime * speed);
	}
}
