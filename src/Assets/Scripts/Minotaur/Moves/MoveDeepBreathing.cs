/*
 * Lowers the minotaur's rage by 0.2 through RageManager's quiet path.
 */
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Elbow Drop")]
public class MoveDeepBreathing : BaseMove {
	
	public override void OnTriggered () {
		RageManager.instance.AddRageQuietly( -0.2f );
	}
}
