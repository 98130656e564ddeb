/*
 * Plain serializable data describing a named score bonus.
 */
using System;

[System.Serializable]
public class DataScoreBonus {
	public string name;
	public string display;
	public string description;
	public int points;
}
