/*
 * Stiffens the minotaur's darts for a while. Over 0.25 seconds, each dart joint's break force
 * moves from its normal value to its bristle value. It holds there for 1.25 seconds, then returns
 * over 0.3 seconds. SetPercent skips darts whose joint is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Bristle")]
public class MoveBristle : BaseMove {
	
	public override void OnTriggered () {
		StartCoroutine(DartPattern());
	}
	
	public IEnumerator DartPattern () {
		
		float percent = 0;
		while ( percent < 1 ) {
			SetPercent(percent);
			yield return null;
			
			percent += Time.deltaTime/0.25f;
		}
		
		SetPercent(1);
		
		yield return new WaitForSeconds(1.25f);
		
		percent = 0;
		while ( percent < 1 ) {
			SetPercent(1-percent);
			yield return null;
			percent += Time.deltaTime/0.3f;
		}
		
		SetPercent(0);
	}
	
	public void SetPercent ( float percent ) {
		foreach ( Dart dart in minotaur.muscles.darts ) {
			if ( dart.joint ) {
				dart.joint.breakForce = Mathf.Lerp(dart.breakForce,dart.breakForceBristle,percent);
			}
		}
	}
}
