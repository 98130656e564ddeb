/*
 * Raises the minotaur's pin and joint boosts by 2 for one second, then subtracts the same amount,
 * so the boosts stack with those from other moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Whirlwind")]
public class MoveWhirlwind : BaseMove {
	
	public override void OnTriggered () {
		StartCoroutine( ModifyStrength() );
	}
	
	public IEnumerator ModifyStrength () {
		minotaur.muscles.pinBoost += 2;
		minotaur.muscles.jointBoost += 2;
		
		yield return new WaitForSeconds(1);
		
		minotaur.muscles.pinBoost -= 2;
		minotaur.muscles.jointBoost -= 2;
	}
	
}
