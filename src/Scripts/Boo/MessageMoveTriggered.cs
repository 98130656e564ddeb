/*
 * Message tagged "minotaur" that carries the name string of the move that was triggered.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageMoveTriggered : Message
{
    public string name;

    public MessageMoveTriggered(string name) : base("minotaur")
    {
        this.name = name;
        return;
    }

    public override void Main()
    {
        return;
    }

}
