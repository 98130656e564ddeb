/*
 * Debug overlay that draws nothing unless the global debug flag is on. It then shows one row per
 * upgrade stat, lets its level be picked from 0 to 5, and writes the pick straight back into the
 * current game's upgrades.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System;

[System.Serializable]
public class DebugStats : MonoBehaviour
{
    private PlayerUpgrades upgrades;

    public void Start()
    {
        upgrades = Game.instance.state.upgrades;
    }

    public void OnGUI()
    {
        if (!Global.instance.debug)
            return;

        GUILayout.BeginArea(new Rect(0,0, Screen.width, Screen.height));
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical("box");
        
        for (int i = 0; i < 5; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(upgrades.GetNameByIndex(i) + ":",GUILayout.Width(100));
            // SelectionGrid returns the index of the selected cell, and the labels run 0 to 5 in
            // order, so that index is the level itself; six columns keep the cells on one row.
            upgrades.SetByIndex(i, GUILayout.SelectionGrid(upgrades.GetByIndex(i),new string[]{"0","1","2","3","4","5"},6));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    public void Main()
    {
        return;
    }
}
