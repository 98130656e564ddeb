/*
 * Serializable leaderboard row: an integer id, with rank, score and name stored as strings.
 */
using System;
using UnityEngine;

[Serializable]
public class DataEvvivanLeaderboardEntry
{
	public int id;
	public string rank;
	public string score;
	public string name;

	public DataEvvivanLeaderboardEntry()
	{
	}

	public void  Main(){}
}
