/*
 * Five score display formats; Default is value 0, the default value.
 */
using UnityEngine;

[System.Serializable]
public enum ScoreDisplayFormat{
	Default,
	Commas,
	Money,
	Time,
	Percent
}
