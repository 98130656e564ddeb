/*
 * Message tagged "minotaur" that carries a reference to the minotaur that has just died.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageMinotaurDied : Message
{
    public Minotaur minotaur;

    public MessageMinotaurDied(Minotaur minotaur) : base("minotaur")
    {
        this.minotaur = minotaur;
        return;
    }

    public override void Main()
    {
        return;
    }

}
