/*
 * Component holding an inspector-assigned array of upgrade definitions, each with a name, a
 * description and priced levels.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
[AddComponentMenu("Game Data/Upgrades")]
public class SetUpgrades : MonoBehaviour
{
    public UpgradeDetails[] upgrades;

    public void Main()
    {
        return;
    }
}
