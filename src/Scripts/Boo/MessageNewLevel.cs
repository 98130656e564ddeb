/*
 * Message tagged "game" that marks a new level; it carries no data.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageNewLevel : Message
{
    public MessageNewLevel() : base("game")
    {
    }

    public override void Main()
    {
        return;
    }

}
