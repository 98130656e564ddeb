/*
 * Orders ScoreDisplay items by rawValue for non-generic sorts, ascending or descending.
 */
using System;
using System.Collections;

[System.Serializable]
public class SortScoreDisplayValue : IComparer {
	
	private bool ascending;
	
	public SortScoreDisplayValue(bool ascending) {
		this.ascending = ascending;
	}
	
	public virtual int Compare(object a, object b) {
		ScoreDisplay ax = a as ScoreDisplay;
		ScoreDisplay bx = b as ScoreDisplay;
		
		// checked throws OverflowException when the difference does not fit in an int.
		return checked((int)(ascending ? ax.rawValue - bx.rawValue : bx.rawValue - ax.rawValue));
	}
}
