/*
 * Message tagged "game" that carries the day timer that passed the end of its day.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageDayTimerFired : Message
{
    public DayTimer timer;

    public MessageDayTimerFired(DayTimer timer) : base("game")
    {
        this.timer = timer;
        return;
    }

    public override void Main()
    {
        return;
    }

}
