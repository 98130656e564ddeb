/*
 * Message tagged "item" that signals that items were spawned; it carries no data.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageItemsSpawned : Message
{
    public MessageItemsSpawned() : base("item")
    {
    }

    public override void Main()
    {
        return;
    }

}
