/*
 * Arrow-key hint that is shown only on day 1, and only to profiles with at most two recorded
 * games; otherwise it destroys itself at once. It fades in over half a second. The first arrow-key
 * press starts a one-second fade-out, after which the object is destroyed. OnGUI uses the shared
 * fade value as its alpha every frame.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Gameplay/Hint Popups/Movement Hint")]
public class MovementHint : MonoBehaviour
{
    public GUISkin skin;

    public Rect rect;

    private bool isDone = false;

    private float fade = 0;

    public void Start()
    {
        // The profile count defaults to 0, so a profile without that key counts as new and sees
        // the hint.
        if (Game.instance.state.day != 1 || Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) > 2) { Destroy(gameObject); }
        else { StartCoroutine_Auto(FadeIn()); }
        return;
    }

    public void OnGUI()
    {
        GUI.skin = skin;
        var color = GUI.color;
        color.a = fade;
        GUI.color = color;
        GUILayout.BeginArea(rect, "Moving Around", "window");
        GUILayout.Label("Use the arrow keys to move.");
        GUILayout.EndArea();
        return;
    }

    public void Update()
    {
        // FadeOut sets isDone, so only the first arrow press starts a fade-out.
        if (!isDone)
        {
            if (Input.GetKeyDown("up") || Input.GetKeyDown("down") || Input.GetKeyDown("left") || Input.GetKeyDown("right"))
            {
                StartCoroutine_Auto(FadeOut());
            }
        }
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
