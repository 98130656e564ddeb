/*
 * Holds tuning values and live state for one combo chain; currentCombo and currentTime are tracked
 * per combo, and the events gathered while it runs are kept until Reset.
 */
using System;
using System.Collections;

using UnityEngine;

[System.Serializable]
public class ScoreCombo {
	public string type;
	public string name;
	public Color color;
	
	public float timeIncrease;
	public float maxTime;
	
	public float maxDisplay;
	
	public float influenceOthers;
	public float influencedByOthers;
	
	public int degradeLow;
	public int degradeHigh;
	
	public float magnifierSame;
	public float magnifierToOthers;
	public float magnifierFromOthers;
	public float magnifierPow;
	
	[HideInInspector()]
	public float currentTime;
	[HideInInspector()]
	public int currentCombo;
	[HideInInspector()]
	public ArrayList events;

	public ScoreCombo() {
		this.color = Color.white;
		
		this.timeIncrease = 2.0f;
		this.maxTime = 8.0f;
		
		this.maxDisplay = 3.0f;
		
		this.influenceOthers = 1.0f;
		this.influencedByOthers = 0.25f;
		
		this.degradeLow = 4;
		this.degradeHigh = 10;
		
		this.magnifierSame = 0.75f;
		this.magnifierToOthers = 0.25f;
		this.magnifierFromOthers = 1.0f;
		this.magnifierPow = 0.7f;
		
		this.currentTime = 0.0f;
		this.currentCombo = 0;
		
		this.events = new ArrayList();
	}
	
	public float GetTimeIncrease() {
		// Scales timeIncrease by Helpers.PercentInRange of currentCombo, with degradeHigh passed
		// before degradeLow.
		return timeIncrease*Helpers.PercentInRange(currentCombo,degradeHigh,degradeLow);
	}
	
	/// <summary>
	/// The same-type and to-others magnifiers grow linearly with the combo count and are 0 at count
	/// 0; the from-others magnifier stays constant.
	/// </summary>
	public float GetMagnifierSame() { return magnifierSame*currentCombo; }
	public float GetMagnifierToOthers() { return magnifierToOthers*currentCombo; }
	public float GetMagnifierFromOthers() { return magnifierFromOthers; }
	
	public float AddTime(float time) {
		// The clamp keeps time between 0 and maxTime; with the default of 8, adding 2 at 7.5
		// leaves 8.
		this.currentTime = Mathf.Clamp(this.currentTime+time, 0, maxTime);
		return this.currentTime;
	}
	
	public void AddEvent(DataScoreEvent @event) {
		events.Add(@event);
	}
	
	public void Reset() {
		currentCombo = 0;
		// currentTime is left unchanged by Reset.
		events = new ArrayList();
	}
	
	public DataScoreEvent GetLastEvent() {
		if(events.Count == 0) return null;
		return events[events.Count-1] as DataScoreEvent;
	}
	
	public void ShowDebug() {
		DebugWatch.Add("Combo "+type+": Time", currentTime);
		DebugWatch.Add("Combo "+type+": Current", currentCombo);
	}
}
