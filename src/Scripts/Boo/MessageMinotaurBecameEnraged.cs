/*
 * Message tagged "minotaur" that carries a reference to the minotaur that has just become enraged.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageMinotaurBecameEnraged : Message
{
    public Minotaur minotaur;

    public MessageMinotaurBecameEnraged(Minotaur minotaur) : base("minotaur")
    {
        this.minotaur = minotaur;
        return;
    }

    public override void Main()
    {
        return;
    }

}
