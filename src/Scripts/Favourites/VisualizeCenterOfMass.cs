/*
 * For each Rigidbody on this object or its children, draws a red sphere at its world-space center
 * of mass, a line to it from the body's origin, and a small cube at that origin.
 */
using System;
using UnityEngine;

[Serializable]
public class VisualizeCenterOfMass : MonoBehaviour
{

	public VisualizeCenterOfMass()
	{
	}

	public void  OnDrawGizmos()
	{
		var rb = GetComponentsInChildren( typeof(Rigidbody) );
		foreach ( Rigidbody i in rb )
		{
			Gizmos.color = Color.red;
			var com = i.transform.TransformPoint( i.centerOfMass );
			Gizmos.DrawSphere( com, 0.02f );
			Gizmos.DrawLine( i.transform.position, i.transform.TransformPoint( i.centerOfMass ) );
			Gizmos.DrawCube( i.transform.position, Vector3.one * 0.01f );
		}
	
	}

	public void  Main(){}
}
