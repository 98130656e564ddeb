/*
 * Describes one upgrade: its name, its description and its array of levels.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UpgradeDetails
{
    public string name;

    public string description;

    public UpgradeLevel[] levels;

    public void Main()
    {
        return;
    }
}
