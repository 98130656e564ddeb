/*
 * When space is pressed and its own short cooldown has passed, shuffles the child moves and
 * triggers the first one whose cooldown is over, so an available move is picked at random.
 */
using UnityEngine;
using UnityScript.Lang;

[AddComponentMenu("Minotaur Moves/Generic Trigger")]
public class GenericMoveTrigger : MonoBehaviour {
	
	public float cooldownTime = 0.25f;
	float cooldown = 0;
	
	Array moves = new Array();
	
	public void Start () {
		moves = (Array)GetComponentsInChildren(typeof(BaseMove));
	}
	
	public void Update () {
		if ( cooldown > 0 ) {
			cooldown -= Time.deltaTime;
		}
		
		if ( Input.GetKeyDown("space") && cooldown <= 0 ) {
			
			Helpers.ShuffleArray(moves);
			
			foreach ( BaseMove move in moves ) {
				if ( move.cooldown <= 0 ) {
					
					move.Trigger();
					cooldown = cooldownTime;
					break;
					
				}
			}
			
		}
	}
}
