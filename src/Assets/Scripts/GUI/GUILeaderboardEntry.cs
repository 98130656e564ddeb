/*
 * Serializable record for one leaderboard row: id, rank, money and name.
 */
using System;
using UnityEngine;
 
[Serializable]
public class GUILeaderboardEntry {
    public int id;
    public string rank;
    public string money;
    public string name;
}
