using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Gameplay/Day Timer")]
public class DayTimer : MonoBehaviour
{
    // Number of seconds in a day
    public float dayLength = 120;

    // At how many seconds do we warn about closing?
    public float warningAt = 30;

    // Number of seconds this day has been running
    private float time = 0;

    // Keep track of whether we've warned about closing
    private bool hasWarned = false;

    // Keep track of whether closing time has fired
    private bool hasTriggered = false;

    public void Update()
    {
        time += Time.deltaTime;
        // Each flag lets its message fire once. With the defaults the warning comes at 90 seconds
        // and closing at 120.
        if (dayLength - time < warningAt && !hasWarned)
        { // Should we warn?
            hasWarned = true;
            new MessageDayTimerWarning(this);
        }
        if (time > dayLength && !hasTriggered)
        { // So long!
            hasTriggered = true;
            new MessageDayTimerFired(this);
            // Disabling stops Update, so time freezes just past dayLength.
            enabled = false;
        }
        return;
    }

    /// <summary>
    /// Not clamped: after closing it sits slightly above 1.
    /// </summary>
    public float GetPercent()
    {
        // What percent of the day is complete?
        return time / dayLength;
    }

    public string GetText()
    {
        // What's the display text?
        if (hasTriggered)
        { // The day is over
            return "Closed!";
        }
        // Empty until the warning window, then shows the remaining time, e.g. 25 seconds left with
        // warningAt 30.
        return dayLength - time < warningAt ? RuntimeServices.op_Addition("Close in ", Helpers.FormatTime(dayLength - time)) : string.Empty;
    }

    public void Main()
    {
        return;
    }
}
