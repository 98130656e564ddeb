/*
 * A move with no effect beyond BaseMove's cooldown, animation and message.
 */
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Kick")]
public class MoveKick : BaseMove {
	
	public override void OnTriggered () {
	
	}
	
}
