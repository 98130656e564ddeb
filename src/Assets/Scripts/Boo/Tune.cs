/*
 * Debug tool for the minotaur, active only when debug is on and a minotaur exists. OnGUI shows the
 * alive value and a slider for the muscles' target strength. Pressing T restarts a steady drain of
 * alive, and pressing G stops it.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Tune : MonoBehaviour
{
    public void OnGUI()
    {
        if (!Minotaur.instance || !Global.instance.debug)
        {
            return;
        }
        GUI.depth = -2000;
        GUILayout.BeginArea(new Rect(Screen.width - 500, 0, 500, 400));
        GUILayout.BeginVertical("box");
        GUILayout.Label(string.Format("Alive: {0:0.00}", Minotaur.instance.alive));
        Minotaur.instance.muscles.targetStrength = GUILayout.HorizontalSlider(Minotaur.instance.muscles.targetStrength, 0, 1);
        GUILayout.EndVertical();
        GUILayout.EndArea();
        return;
    }

    public void Update()
    {
        if (Input.GetKeyDown("t"))
        {
            // Stopping by name before starting means repeated T presses never stack two drains.
            StopCoroutine("Stun");
            StartCoroutine("Stun");
        }
        if (Input.GetKeyDown("g"))
        {
            StopCoroutine("Stun");
        }
        return;
    }

    public IEnumerator Stun()
    {
        while (true)
        {
            // Alive loses 1/30 per second, so a value of 1 reaches 0 in 30 seconds. Clamp01 keeps
            // it within 0 to 1, and dead always holds its complement.
            Minotaur.instance.alive = Mathf.Clamp01(Minotaur.instance.alive - Time.deltaTime / 30);
            Minotaur.instance.dead = 1 - Minotaur.instance.alive;
            yield return null;
        }
    }

    public void Main()
    {
        return;
    }
}
