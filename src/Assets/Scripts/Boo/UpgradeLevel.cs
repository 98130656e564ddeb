/*
 * One level of an upgrade: its cost and its display text.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UpgradeLevel
{
    public int cost;

    public string text;

    public void Main()
    {
        return;
    }
}
