/*
 * A move with no effect beyond BaseMove's cooldown, animation and message.
 */
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Left Hook")]
public class MoveLeftHook : BaseMove {
	
	public override void OnTriggered () {

	}
	
}
