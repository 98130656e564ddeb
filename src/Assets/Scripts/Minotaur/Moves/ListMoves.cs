/*
 * Holds template moves on its own GameObject and copies them onto a minotaur. AddMove adds a
 * component of the named type to the target, copies the configured fields from the template, and
 * binds the new move to the target and to this list. Start must run before AddAll or
 * GetMoveForKey, since both walk the cached moves.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur Moves/List Helper")]
public class ListMoves : MonoBehaviour {
	
	public SeismicStomp prefabSeismicStomp;
	
	Component[] moves;
	
	public void Start () {
		
		moves = gameObject.GetComponents(typeof(BaseMove));
		
	}
	
	public void AddMove ( string move, Minotaur target ) {
		
		// Skips targets that already have this move, so a move is never added twice.
		if ( target.GetComponent(move) ) {
			return;
		}
		
		BaseMove origin = (BaseMove) GetComponent(move);
		BaseMove newMove = (BaseMove) target.gameObject.AddComponent(move);
		
		newMove.moveName = origin.moveName;
		newMove.moveDescription = origin.moveDescription;
		newMove.cost = origin.cost;
		newMove.icon = origin.icon;

		newMove.key = origin.key;
		newMove.animationName = origin.animationName;
		newMove.cooldownTime = origin.cooldownTime;
		newMove.scaleWithStrengthStat = origin.scaleWithStrengthStat;
		newMove.duration = origin.duration;
		
		newMove.minotaur = target;
		newMove.list = this;
		
	}
	
	public void AddAll ( Minotaur target ) {
		foreach ( Component move in moves ) {
			AddMove( move.GetType().ToString(), target );
		}
	}
	
	public BaseMove GetMoveForKey ( string key ) {
		foreach ( BaseMove move in moves ) {
			if ( move.key == key ) {
				return move;
			}
		}
		return null;
	}
}
