/*
 * Persistent singleton holding prefab references for the shop: a pickup trigger, a customer
 * balloon, three text pops and the week summary that Game instantiates on day 5.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
[AddComponentMenu("Game/Prefabs - China Shop")]
public class PrefabsChinaShop : MonoBehaviour
{
    public PickupTrigger pickupTrigger;

    public CustomerBalloon customerBallon;

    public TextMeshPop textGood;

    public TextMeshPop textBad;

    public TextMeshPop textNeutral;

    public GUIWeekSummary guiWeekSummary;

    public static PrefabsChinaShop instance;

    public void Awake()
    {
        // Same pattern as Game: a duplicate destroys itself, and the kept copy is detached and
        // preserved across scene loads.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
        return;
    }

    public void Main()
    {
        return;
    }
}
