/*
 * Message tagged "game" that carries the day timer whose remaining time fell below its warning
 * threshold.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageDayTimerWarning : Message
{
    public DayTimer timer;

    public MessageDayTimerWarning(DayTimer timer) : base("game")
    {
        this.timer = timer;
        return;
    }

    public override void Main()
    {
        return;
    }

}
