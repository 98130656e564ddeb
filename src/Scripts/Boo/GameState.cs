/*
 * Per-run state: the day, today's and yesterday's score, a total, and the player's upgrades, which
 * are created fresh with each GameState.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class GameState
{
    public int day = 1;

    public int score = 0;

    public int yesterday = 0;

    public int total = 25000;

    public PlayerUpgrades upgrades;

    public GameState()
    {
        upgrades = new PlayerUpgrades();
    }

    public void AdvanceDay()
    {
        // checked throws on overflow; today's score moves to yesterday and the new day's score
        // restarts at 0.
        day = checked(day + 1);
        yesterday = score;
        score = 0;
        return;
    }

    public void Main()
    {
        return;
    }
}
