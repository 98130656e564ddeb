 /*
  * Draws a row of move buttons over the global GUI matrix at the scale field (0.5 by default),
  * refreshing the move list from Minotaur every three seconds. Clicking a move triggers it only
  * once its cooldown has run out. While a move is cooling down, its icon is dimmed and a thin
  * meter shows how much of the cooldown has passed.
  */
 using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("GUI/Moves")]
public class GUIMoves : MonoBehaviour {
    public float scale = 0.5f;
    public Texture2D textureDarken;
    public Texture2D textureMeter;
    BaseMove[] moves;
    
    public void Start() {
	// Runs at once, then every three seconds; the list stays unchanged while no Minotaur exists.
	InvokeRepeating("UpdateMoves", 0.0f, 3.0f);
    }
    
    public void UpdateMoves()
    {
	if(Minotaur.instance)
	    moves = (BaseMove[])((UnityScript.Lang.Array)Minotaur.instance.GetMoves()).ToBuiltin(typeof(BaseMove));
    }
    
    public void OnGUI() {
	GUI.skin = Global.instance.defaultSkin;
	GUI.matrix = Global.instance.guiMatrix;
	GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), Vector2.zero);
	GUILayout.BeginArea(new Rect(0,0,1000, 750));
	GUILayout.BeginHorizontal();
	for(int i = 0; i < moves.Length; ++i)
	{
	    GUIStyle style = new GUIStyle("Move Icon (Game)");
	    Rect rect = GUILayoutUtility.GetRect(new GUIContent(moves[i].icon), style);
	    if(GUI.Button(rect, moves[i].icon, style))
		if(moves[i].cooldown <= 0) moves[i].Trigger();
	    if(moves[i].cooldown > 0)
	    {
		float alpha = 0.4f;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.Label(rect, textureDarken, style);
	
		// The meter grows as cooldown falls: a 70-wide icon with 3 of 6 seconds left gives
		// (70-10)*(1-0.5) = 30.
		Rect meterRect = new Rect(rect.x + 5, rect.y + 5, (rect.width-10)*(1-(moves[i].cooldown/moves[i].cooldownTime)), 3);
	    
		alpha = 0.7f;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.DrawTexture(meterRect, textureMeter);
		
		// Alpha is restored to 1 so the next icon draws opaque.
		alpha = 1.0f;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
	    }
	}
	GUILayout.FlexibleSpace();
	GUILayout.EndHorizontal();
	GUILayout.EndArea();
    }
}
