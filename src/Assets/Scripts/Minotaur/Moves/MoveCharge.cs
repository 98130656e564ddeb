/*
 * After a half-second wind-up, launches the minotaur along its controls' up axis flattened onto
 * the ground, with sliding feet and pin and joint boosts of 2. For 0.7 seconds the feet are pushed
 * that way on every physics step. Then the feet go back to normal, and the boosts are removed one
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Charge")]
public class MoveCharge : BaseMove {
	
	public override void OnTriggered () {
		StartCoroutine( DoCharge() );
	}
	
	IEnumerator DoCharge () {
		yield return new WaitForSeconds(0.5f);
		
		minotaur.SetFeetSlide();
		minotaur.muscles.pinBoost += 2;
		minotaur.muscles.jointBoost += 2;
		
		Vector3 relative = minotaur.controls.transform.up;
		relative.y = 0;
		relative.Normalize();
		
		Rigidbody body = minotaur.controls.rigidbody;
		body.AddForce(relative*3000*minotaur.muscles.strength,ForceMode.Acceleration);
		
		float duration = 0.7f;
		
		float footForce = 4000;
		float time = 0;
		
		while ( time < duration ) {
			time += Time.deltaTime;
			
			float strenth = minotaur.muscles.strength;
			
			foreach ( Collider foot in minotaur.feet ) {
				foot.rigidbody.AddForce(relative*footForce*Time.deltaTime*strenth,ForceMode.Acceleration);
			}
			
			yield return new WaitForFixedUpdate();
		}
		
		minotaur.SetFeetNormal();
		
		
		yield return new WaitForSeconds(1);
		
		minotaur.muscles.pinBoost -= 2;
		minotaur.muscles.jointBoost -= 2;
	}
}
