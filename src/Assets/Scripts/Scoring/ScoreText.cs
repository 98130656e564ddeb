/*
 * Display text and extra text for one score type and variant.
 */
using UnityEngine;

[System.Serializable]
public class ScoreText {
	public string type;
	public string variant;
	public string description;
	public string extra;
}
