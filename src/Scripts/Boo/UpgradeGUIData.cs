/*
 * GUI data for one purchasable upgrade: a lookup key, three icons for its status, and tooltip
 * fields hidden from the inspector and filled through SetTooltipData. It builds the tooltip line,
 * finds an entry by key in an array, and makes copies.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class UpgradeGUIData
{
    public string tooltipKey = string.Empty;

    public Texture2D iconUnavailable;

    public Texture2D iconAvailable;

    public Texture2D iconPurchased;

    public UpgradeStatus status = UpgradeStatus.Unavailable;

    [HideInInspector]
    public string name;

    [HideInInspector]
    public string animationName;

    [HideInInspector]
    public string tooltipText;

    [HideInInspector]
    public int cost;

    public void SetTooltipData(string name, string animationName, string tooltipText, int cost)
    {
        this.name = name;
        this.animationName = animationName;
        this.tooltipText = tooltipText;
        this.cost = cost;
        return;
    }

    public string GetTooltipString()
    {
        // Any status other than Available or Purchased keeps this suffix.
        var suffix = "[Too Poor]";
        if (status == UpgradeStatus.Available)
        {
            suffix = "[Click to Buy]";
        }
        if (status == UpgradeStatus.Purchased)
        {
            suffix = "[You Own It!]";
        }
        // Cost gets group separators: name Speed, text Run faster and cost 1500 give "Speed: Run
        // faster $1,500 [Click to Buy]" when available.
        return RuntimeServices.op_Addition(string.Format("{0}: {1} ${2:#,0} ", name, tooltipText, cost), suffix);
    }

    public static UpgradeGUIData FindGUIDataForKey(string key, UpgradeGUIData[] dataArray)
    {
        // Linear scan that returns the first entry whose key matches, or null when none matches.
        foreach (var item in dataArray)
        {
            if (item.tooltipKey == key)
            {
                return item;
            }
        }
        return null;
    }

    public UpgradeGUIData Copy()
    {
        // Shallow copy: the icons stay shared texture references, while the status and the tooltip
        // fields are copied over.
        var copy = new UpgradeGUIData();
        copy.tooltipKey = tooltipKey;
        copy.iconUnavailable = iconUnavailable;
        copy.iconAvailable = iconAvailable;
        copy.iconPurchased = iconPurchased;
        copy.status = status;
        copy.SetTooltipData(name, animationName, tooltipText, cost);
        return copy;
    }

    public void Main()
    {
        return;
    }

}
