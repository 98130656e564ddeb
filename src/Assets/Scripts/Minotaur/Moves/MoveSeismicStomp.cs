/*
 * About two thirds of a second (20/30) after triggering, spawns the list's stomp prefab on the
 * ground plane under the minotaur's pin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur Moves/Seismic Stomp")]
public class MoveSeismicStomp : BaseMove {
	
	public override void OnTriggered () {
		StartCoroutine( SpawnStomp() );
	}
	
	public IEnumerator SpawnStomp () {
		yield return new WaitForSeconds(20.0f/30);
		
		Vector3 position = minotaur.pin.transform.position;
		position.y = 0;
		
		Instantiate(list.prefabSeismicStomp,position,Quaternion.identity);
	}
}
