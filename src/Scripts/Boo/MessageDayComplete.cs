/*
 * Message tagged "game" that marks a completed day; it carries no data.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageDayComplete : Message
{
    public MessageDayComplete() : base("game")
    {
    }

    public override void Main()
    {
        return;
    }

}
