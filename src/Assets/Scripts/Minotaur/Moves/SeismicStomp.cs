/*
 * A shockwave that lasts one frame. On start it records its position and trigger radius, spawns
 * particles, and destroys itself after one frame, so only trigger contacts inside that window push
 * bodies. Colliders not tagged Minotaur whose bottom lies below heightThreshold get an upward
 * force of maxForce times the radius over the ground distance. For example, radius 5 at distance
 * 2.5 gives 2 × maxForce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeismicStomp : MonoBehaviour {
	
	public float maxForce = 500;
	public GameObject stompParticles;
	public float heightThreshold = 0.05f;
	
	Vector3 stompPosition;
	SphereCollider stompTrigger;
	float stompRadius;
	
	public IEnumerator Start () {
		stompPosition = transform.position;	
		stompTrigger = (SphereCollider) gameObject.GetComponent(typeof(SphereCollider));
		stompRadius = stompTrigger.radius;
		
		Instantiate( stompParticles, stompPosition, Quaternion.identity );
		
		yield return null;
		
		Destroy(gameObject);
	}
	
	public void OnTriggerEnter ( Collider other ) {
		if ( other.tag == "Minotaur" ) return;
		
		if ( other.bounds.min.y < heightThreshold ) {
			
			Rigidbody body = other.rigidbody;
			if ( body ) {
				Vector3 target = other.gameObject.transform.position;
				target.y = 0;
				
				float distanceScalar = stompRadius/Vector3.Distance( target, stompPosition );
				
				body.AddForce( Vector3.up * distanceScalar * maxForce );
			}
			
		}
	}
}
