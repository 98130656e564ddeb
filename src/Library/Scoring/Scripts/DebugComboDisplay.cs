/*
 * Draws each ScoreKeeper combo's name, current count and remaining time as rows stacked at the
 * bottom of the screen.
 */
using System;

using UnityEngine;

[System.Serializable]
[AddComponentMenu("Library/Scoring/Debug Combo Display")]
public class DebugComboDisplay : MonoBehaviour {
	private ScoreKeeper keeper;
	
	public void Start() {
		this.keeper = ScoreKeeper.instance;
		if(!keeper) {
			Debug.LogError("DebugComboDisplay couldn't find the ScoreKeeper!",this);
			// A disabled component gets no OnGUI calls, so the loop below never runs with a null
			// keeper.
			this.enabled = false;
		}
	}
	
	public void OnGUI() {
		GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height));
		GUILayout.FlexibleSpace();
		foreach(ScoreCombo combo in keeper.combos) {
			GUILayout.BeginHorizontal();
			GUILayout.Label(combo.name,GUILayout.Width(100));
			GUILayout.Label(""+combo.currentCombo,GUILayout.Width(50));
			GUILayout.Label(string.Format("{0:0.00}s",combo.currentTime));
			GUILayout.EndHorizontal();
		}
		GUILayout.EndArea();
	}
}
