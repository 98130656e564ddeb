/*
 * Collects ScoreDisplay entries in an ArrayList and copies it into the displays array after every
 * add, sort or shuffle, so displays matches the current order. total is a running sum of the added
 * rawValues.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreDisplayList {
	public ScoreDisplay[] displays;
	public ArrayList array;
	public float total;
	public ScoreDisplayList() {
		displays = new ScoreDisplay[0];
		array = new ArrayList();
		total = 0f;
	}
	public void Add(ScoreDisplay display) {
		array.Add(display);
		BakeArray();
		total += display.rawValue;
	}
	void BakeArray() {
		displays = (ScoreDisplay[])array.ToArray(typeof(ScoreDisplay));
	}
	public void SortByValue(bool ascending) {
		array.Sort(new SortScoreDisplayValue(ascending));
		BakeArray();
	}
	/// <summary>
	/// Value sort defaults to descending, name sort to ascending.
	/// </summary>
	public void SortByValue() {
		SortByValue(false);
	}
	public void SortByName(bool ascending) {
		array.Sort(new SortScoreDisplayName(ascending));
		BakeArray();
	}
	public void SortByName() {
		SortByName(true);
	}
	public void Shuffle() {
		Helpers.ShuffleArrayList(array);
		BakeArray();
	}
}
