/*
 * Message tagged "item" that carries a picked-up item and its grip; ItemHint fades out when
 * handling it.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageItemPickup : Message
{
    public Item item;

    public ItemGrip grip;

    public MessageItemPickup(Item item, ItemGrip grip) : base("item")
    {
        this.item = item;
        this.grip = grip;
        return;
    }

    public override void Main()
    {
        return;
    }

}
