/*
 * Base component for a minotaur move. Each frame it counts down its active duration and, while the
 * minotaur accepts input, either counts down the cooldown or fires Trigger on the bound key once
 * the cooldown is over. Trigger sets the cooldown, plays the animation, restarts the duration,
 * calls the OnTriggered hook that subclasses override, and then announces the move.
 */
using UnityEngine;

[AddComponentMenu("")]
public class BaseMove : MonoBehaviour {
	
	public string moveName;
	public string moveDescription;
	public int cost = 1000;
	public Texture2D icon;
	
	public string key;

	public float cooldownTime = 1;
	
	public string animationName;
	public bool scaleWithStrengthStat = false;
	
	public float duration = 0;
	
	[HideInInspector]
	public float durationLeft = 0;
	
	[HideInInspector]
	public Minotaur minotaur;
	
	[HideInInspector]
	public ListMoves list;

	[HideInInspector]
	public float cooldown = 0;
	
	public virtual void Update () {
		
		if ( durationLeft > 0 ) {
			durationLeft -= Time.deltaTime;
		}
		
		if ( !minotaur ) return;
		
		if ( minotaur.killInput ) {
			return;
		}
		
		if ( cooldown > 0 ) {
			cooldown -= Time.deltaTime;
		}else{
			if ( Input.GetKeyDown(key) ) {
				Trigger();
			}
		}
		
	}
	
	public virtual void Trigger () {
		RecordKeeper.instance.AddTo("Moves Triggered");
		
		float strengthStat = Game.instance.state.upgrades.GetPercentByIndex(2);
		// A strength percent of 0 gives the full cooldownTime and 1 gives 70% of it, so
		// cooldownTime 2 at 0.5 gives 2 * 0.85 = 1.7 seconds.
		cooldown = cooldownTime * Mathf.Lerp(1.0f,0.7f,strengthStat);
		
		if ( !string.IsNullOrEmpty(animationName) && minotaur && minotaur.animationTarget ) {
			if ( scaleWithStrengthStat ) {
				Minotaur.instance.animationTarget[animationName].speed = 1 + strengthStat * 0.2f;
			}
			Minotaur.instance.animationTarget.CrossFade(animationName,0.4f);
		}
		
		durationLeft = duration;
		
		OnTriggered();
		
		new MessageMoveTriggered( this.GetType().ToString() );
	}
	
	public virtual void OnTriggered () {}
}
