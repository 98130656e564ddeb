/*
 * Orders ScoreDisplay entries by name with string CompareTo. The operands are swapped for
 * descending order.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SortScoreDisplayName : IComparer {
	bool ascending;
	public SortScoreDisplayName(bool ascending) {
		this.ascending = ascending;
	}
	public virtual int Compare(object a, object b) {
		ScoreDisplay A = (ScoreDisplay)a;
		ScoreDisplay B = (ScoreDisplay)b;
		if(!(ascending)) {
			return B.name.CompareTo(A.name);
		} else {
			return A.name.CompareTo(B.name);
		}
	}
}
