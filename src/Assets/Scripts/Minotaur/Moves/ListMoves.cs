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
		
		if ( target.GetComponent(move) ) {
			return;
		}
		
		BaseMove origin = (BaseMove) GetComponent(move);
		BaseMove getMove = (BaseMove) target.gameObject.AddComponent(move);
		
		getMove.moveName = origin.moveName;
		getMove.moveDescription = origin.moveDescription;
		getMove.cost = origin.cost;
		getMove.icon = origin.icon;

		getMove.key = origin.key;
		getMove.animationName = origin.animationName;
		getMove.cooldownTime = origin.cooldownTime;
		getMove.scaleWithStrengthStat = origin.scaleWithStrengthStat;
		getMove.duration = origin.duration;
		
		getMove.minotaur = target;
		getMove.list = this;
		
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
