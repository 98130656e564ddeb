/*
 * Accumulates a run's score events: AddEvent adds each event's points to the running total, to
 * three hashtable breakdowns and to the event list, while UpdateTotal keeps a second copy of the
 * total as a transformed string. CheckTotals compares the plain total, the decoded copy and a
 * fresh sum over the events, and GetTotalSafe returns 0 unless all three agree. The display
 * methods turn the breakdowns into ScoreDisplay lists, using the owning ScoreKeeper for
 * descriptions, extra text and format.
 */
using System;
using System.Collections;
using System.Globalization;

using UnityEngine;

[System.Serializable()] // avoid crashes if refabbed, etc
public class DataScores {
	public int total;
	public float time;
	
	/// <summary>
	/// Second copy of the total, stored as the Evvivan.TextFlip form of its decimal text; the
	/// constructor and UpdateTotal seed it with "n" before first use.
	/// </summary>
	private string lastUpdate;
	
	// for quick lookups
	public Hashtable byType;
	public Hashtable byTypeAndVariant;
	public Hashtable byTypeThenVariant;
	
	public ArrayList scoreEvents;
	
	[HideInInspector()]
	public ScoreKeeper keeper;
	
	public DataScores(ScoreKeeper keeper) {
		this.total = 0;
		this.time = 0.0f;
		this.keeper = keeper;
		this.lastUpdate = "n";
		
		byType = new Hashtable();
		byTypeAndVariant = new Hashtable();
		byTypeThenVariant = new Hashtable();
		scoreEvents = new ArrayList();
	}
	
	public void AddEvent(DataScoreEvent @event) {
		UpdateTotal(@event.points);
		
		// log score by type
		Helpers.HashtableAddTo(byType, @event.type, @event.points);
		
		// log score by type and variant
		Helpers.HashtableAddTo(byTypeAndVariant, @event.typeVariant, @event.points);
		
		// log score by type then variant
		if(byTypeThenVariant[@event.type] == null) byTypeThenVariant[@event.type] = new Hashtable();
		// The inner table for each type maps variant names to their summed points.
		Helpers.HashtableAddTo((Hashtable)byTypeThenVariant[@event.type], @event.variant, @event.points);
		
		// log the event itself
		scoreEvents.Add(@event);
	}
	
	private void UpdateTotal(int points) {
		// checked makes an overflowing total throw OverflowException instead of wrapping.
		this.total = checked(this.total + points);
		if(lastUpdate == null) lastUpdate = "n";
		// Decode, add, re-encode: the string copy advances by the same points as total so
		// CheckTotals can compare them.
		int old = int.Parse(Evvivan.TextFlip(lastUpdate), NumberFormatInfo.InvariantInfo);
		old = checked(old + points);
		lastUpdate = Evvivan.TextFlip(old.ToString(NumberFormatInfo.InvariantInfo));
	}
	
	public bool CheckTotals() {
		int lu = int.Parse(Evvivan.TextFlip(lastUpdate), NumberFormatInfo.InvariantInfo);
		// All three must match, so changing total or scoreEvents on its own makes this false.
		if(total == lu && lu == CalculateTotal()) return true;
		else return false;
	}
	
	public int CalculateTotal() {
		int c = 0;
		foreach(DataScoreEvent @event in scoreEvents) c = checked(c + @event.points);
		return c;
	}
	
	public int GetTotalSafe() {
		if(CheckTotals()) return total;
		else return 0;
	}
	
	public int GetScoreForType(string type) {
		if(byType[type] == null) return 0;
		return (int)(byType[type]);
	}
	
	public ScoreDisplayList GetTypesDisplay(int filter) {
		ScoreDisplayList output = new ScoreDisplayList();
		
		foreach(string key in byType.Keys) {
			int value = (int)(byType[key]);
			// Filter 0 keeps every type; Expense keeps only negative sums and Income keeps zero or
			// positive ones, so a type summing to 0 counts as income.
			if(filter == 0 || (filter == ScoreTypeGroup.Expense && value < 0) || (filter == ScoreTypeGroup.Income && value >= 0)) output.Add(new ScoreDisplay(value,keeper.GetDescription(key),keeper.GetExtraText(key),keeper.defaultFormat));
		}
		
		return output;
	}
	
	public ScoreDisplayList GetVariantsDisplay(string type, int filter) {
		ScoreDisplayList output = new ScoreDisplayList();
		Hashtable byVariantHash = byTypeThenVariant[type] as Hashtable;
		
		if(byVariantHash != null) {
			foreach(string key in byVariantHash.Keys) {
				int value = (int)(byVariantHash[key]);
				if(filter == 0 || (filter == ScoreTypeGroup.Expense && value < 0) || (filter == ScoreTypeGroup.Income && value >= 0)) output.Add(new ScoreDisplay(value,keeper.GetDescription(type,key),keeper.GetExtraText(type,key),keeper.defaultFormat));
			}
		}
		
		return output;
	}
	
	public void ShowDebug(string header) {
		DebugWatch.Begin(header);
		
		if(scoreEvents == null) scoreEvents = new ArrayList();
		DebugWatch.Add("Count Events", scoreEvents.Count);
		DebugWatch.Add("Count Types", byType.Count);
		DebugWatch.Add("Count Variants", byTypeThenVariant.Count);
		
		foreach(DictionaryEntry item in byType) {
			string type = item.Key as string;
			int points = (int)item.Value;
			DebugWatch.Add(type,points);
		}
		
		foreach(DictionaryEntry item in byTypeAndVariant) {
			string tAndV = item.Key as string;
			int points = (int)item.Value;
			DebugWatch.Add(tAndV,points);
		}
		
		DebugWatch.End();
	}
}
