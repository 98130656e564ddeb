/*
 * Message tagged "game" that Game creates when a new game starts; it carries no data.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageNewGame : Message
{
    public MessageNewGame() : base("game")
    {
    }

    public override void Main()
    {
        return;
    }

}
