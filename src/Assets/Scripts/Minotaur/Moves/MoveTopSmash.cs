/*
 * A move with no effect beyond BaseMove's cooldown, animation and message.
 */
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Top Smash")]
public class MoveTopSmash : BaseMove {
	
	public override void OnTriggered () {

	}
}
