/*
 * After initialDelay seconds, bobs the object up and down forever on a sine of amplitude range
 * around its starting height, keeping x and z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class TitleMoveGradient : MonoBehaviour
{
	public float range = 5f;
	public float speed = 0.8f;
	public float initialDelay = 1f;

	private float time = 0f;
	
	private Transform t;
	private float initialY;
	
	public IEnumerator Start()
	{
		t = transform;
		initialY = t.position.y;
		
		yield return new WaitForSeconds( initialDelay );
		
		StartCoroutine(Move());
	}
	
	public IEnumerator Move()
	{
		while (true)
		{
			// time starts at 0 after the delay, so the motion begins at the starting height.
			time += Time.deltaTime;
			
			float y = Mathf.Sin( time * speed ) * range + initialY;
			var v = t.position;
			v.y = y;
			t.position = v;
			
			yield return null;
		}
	}
}
