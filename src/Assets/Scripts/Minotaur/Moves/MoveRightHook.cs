/*
 * A move with no effect beyond BaseMove's cooldown, animation and message.
 */
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Right Hook")]
public class MoveRightHook : BaseMove {
	
	public override void OnTriggered () {

	}
	
}
