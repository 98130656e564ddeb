/*
 * Upgrade levels for five stats, plus the list of owned moves, which starts with the two hooks.
 * The index methods map 0 to 4 onto insurance, china, strength, speed and advertising in that
 * order, so GUI code such as the debug overlay can loop over the stats.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class PlayerUpgrades
{
    public int insurance = 0;

    public int china = 0;

    public int strength = 0;

    public int speed = 0;

    public int advertising = 0;

    public System.Collections.ArrayList moves;

    public PlayerUpgrades()
    {
        moves = new System.Collections.ArrayList();
        moves.Add("MoveRightHook");
        moves.Add("MoveLeftHook");
        return;
    }

    public int GetByIndex(int index)
    {
        // An index outside 0 to 4 returns 1, not 0.
        int value = 1;
        if (index == 0) value = insurance;
        else if (index == 1) value = china;
        else if (index == 2) value = strength;
        else if (index == 3) value = speed;
        else if (index == 4) value = advertising;
        return value;
    }

    public void SetByIndex(int index, int value)
    {
        // Indexes outside 0 to 4 change nothing.
        if (index == 0) insurance = value;
        else if (index == 1) china = value;
        else if (index == 2) strength = value;
        else if (index == 3) speed = value;
        else if (index == 4) advertising = value;
        return;
    }

    public string GetNameByIndex(int index)
    {
        string value = "Undefined";
        if (index == 0) value = "Insurance";
        else if (index == 1) value = "China";
        else if (index == 2) value = "Strength";
        else if (index == 3) value = "Speed";
        else if (index == 4) value = "Advertising";
        return value;
    }

    public float GetPercentByIndex(int index)
    {
        int value = GetByIndex(index);
        // The result is the level divided by five: level 3 gives 0.6, and an unknown index gives
        // 0.2 because GetByIndex returns 1.
        return value / 5.0f;
    }

    public void Main()
    {
        return;
    }
}
