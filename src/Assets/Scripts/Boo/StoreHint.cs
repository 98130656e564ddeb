/*
 * Modal store tutorial shown under the same rule as the movement hint: day 1 and at most two
 * recorded games. While it is shown, it sets the scene's locked flag, dims the whole screen and
 * draws a window on buying moves and on the meaning of the three orb textures. Pressing OK clears
 * the lock and destroys the hint. When the rule fails, Start destroys the hint without changing
 * the lock.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Gameplay/Hint Popups/Store Hint")]
public class StoreHint : MonoBehaviour
{
    public Rect rect;

    public GUISkin skin;

    public Texture2D orbPurchased;

    public Texture2D orbAvailable;

    public Texture2D orbUnavailable;

    public SceneUpgrade scene;

    public void Start()
    {
        if (Game.instance.state.day == 1 && Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) <= 2)
        {
            scene.locked = true;
        }
        else
        {
            Destroy(gameObject);
        }
        return;
    }

    public void OnGUI()
    {
        // A lower GUI depth draws on top, so -1000 places the blackout and the window above other
        // OnGUI output.
        GUI.depth = -1000;
        GUI.skin = skin;
        // A dark, half-transparent tint on a full-screen empty label styled "blackoutbutton" dims
        // everything behind the window; the colour is set back to white before the window draws.
        GUI.color = new Color(0.2f, 0.2f, 0.2f, 0.5f);
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Empty, "blackoutbutton");
        GUI.color = Color.white;
        GUILayout.BeginArea(rect, "Using the Store", "window");
        GUILayout.Label("BUYING MOVES", "labelheader");
        GUILayout.Label(new GUIContent("Click on icons to buy moves.  Each move is triggered by a different keyboard key.", "0"));
        GUILayout.Label("UPGRADING STATS", "labelheader");
        GUILayout.Label(new GUIContent("Click on orbs to upgrade stats.  Legend:", "0"));
        GUILayout.BeginHorizontal();
        // Each legend row pairs an orb texture with its meaning; the 7-pixel space lowers the text
        // to sit beside the icon.
        GUILayout.Label(orbAvailable);
        GUILayout.BeginVertical();
        GUILayout.Space(7);
        GUILayout.Label("Can Afford");
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(orbPurchased);
        GUILayout.BeginVertical();
        GUILayout.Space(7);
        GUILayout.Label("Purchased");
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(orbUnavailable);
        GUILayout.BeginVertical();
        GUILayout.Space(7);
        GUILayout.Label("Not Enough Money");
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("OK"))
        {
            scene.locked = false;
            Destroy(gameObject);
        }
        GUILayout.EndArea();
        return;
    }

    public void Main()
    {
        return;
    }
}
