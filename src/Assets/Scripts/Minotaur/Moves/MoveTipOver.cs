/*
 * A move with no effect beyond BaseMove's cooldown, animation and message.
 */
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Tip Over")]
public class MoveTipOver : BaseMove {
	
	public override void OnTriggered () {

	}
	
}
