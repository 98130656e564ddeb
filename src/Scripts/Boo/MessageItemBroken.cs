/*
 * Message tagged "item" for a broken item. It also stores the item's breakable, so item must not
 * be null.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageItemBroken : Message
{
    public Item item;

    public Breakable breakable;

    public MessageItemBroken(Item item) : base("item")
    {
        this.item = item;
        breakable = item.breakable;
        return;
    }

    public override void Main()
    {
        return;
    }

}
