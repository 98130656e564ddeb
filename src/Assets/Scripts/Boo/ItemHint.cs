/*
 * Hint popup about fetching items. Start registers with the messenger under "item", fades in, then
 * starts the fade-out 20 seconds later; _ItemPickup starts the fade-out earlier when a pickup
 * message reaches it. FadeIn and FadeOut share the fade value that OnGUI uses as alpha, and the
 * isDone flag set by FadeOut stops a running FadeIn, so the two never push fade in opposite
 * directions.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Gameplay/Hint Popups/Item Hint")]
public class ItemHint : MonoBehaviour
{
    public GUISkin skin;

    public Rect rect;

    private bool isDone = false;

    private float fade = 0f;

    public IEnumerator Start()
    {
        Messenger.instance.Listen("item", this);
        StartCoroutine_Auto(FadeIn());
        yield return new WaitForSeconds(20f);
        StartCoroutine_Auto(FadeOut());
    }

    public void _ItemPickup(MessageItemPickup msg)
    {
        StartCoroutine_Auto(FadeOut());
    }

    public void OnGUI()
    {
        GUI.skin = skin;
        var color = GUI.color;
        color.a = fade;
        GUI.color = color;
        GUILayout.BeginArea(rect, "Fetching Items", "window");
        GUILayout.Label("Customers want one particular item in the store (*that* plate, not any plate).");
        GUILayout.Label("Look for the glowing green.");
        GUILayout.EndArea();
        return;
    }

    public IEnumerator FadeIn()
    {
        while (fade < 1.0f)
        {
            if (isDone)
            {
                yield break;
            }
            // Dividing by 0.5 makes fade climb from 0 to 1 in half a second.
            fade += Time.deltaTime / 0.5f;
            yield return null;
        }
        fade = 1.0f;
    }

    public IEnumerator FadeOut()
    {
        isDone = true;
        while (fade > 0f)
        {
            // Fade drops by one unit per second, so a fully shown hint takes one second to vanish
            // before the object is destroyed.
            fade -= Time.deltaTime;
            yield return null;
        }
        fade = 0f;
        Destroy(gameObject);
    }

    public void Main()
    {
        return;
    }
}
