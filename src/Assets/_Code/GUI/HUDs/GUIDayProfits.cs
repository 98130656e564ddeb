/*
 * Draws the day-and-profits HUD each GUI pass: the panel texture, the current day, and the running
 * total from Game state. A "game" day-timer warning message supplies the timer and starts a
 * half-second coroutine that slides the panel down into place and fades in the time-remaining
 * label.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUI/Day and Profits")]
public class GUIDayProfits : MonoBehaviour {
	
	public Texture2D profitsHUDTexture;
	public Rect profitsHUDRect = new Rect(856,144,648,102);
	public Rect profitsTextRect = new Rect(12,682,126,76);
	
	private DayTimer timer;
	
	private float offset = -20;
	private float fade = 0;
		
	public void Start()
	{
		Messenger.instance.Listen("game",this);
	}
	
	public IEnumerator _DayTimerWarning(MessageDayTimerWarning msg)
	{
		timer = msg.timer;
		
		// q grows by deltaTime/0.5, so the slide lasts about half a second; at 60 fps each frame
		// adds about 0.033.
		for (float q=0; q<1; q+=Time.deltaTime / 0.5f)
		{
			offset = Mathf.Lerp(-20,0,q);
			fade = q;
			yield return null;
		}
		
		offset = 0;
		fade = 1;
	}
	
	public void OnGUI()
	{
		GUI.matrix = Global.instance.guiMatrix;
		GUI.skin = Global.instance.defaultSkin;
		
		//hud area
		var rect = profitsHUDRect;
		rect.y += offset;
		GUI.DrawTexture(rect,profitsHUDTexture);
		
		GUILayout.BeginArea(profitsTextRect);
		
		//day
		GUILayout.Label("Day "+Game.instance.state.day ,"Day Label (Game)"); //label for graphics
		
		//total profits
		GUILayout.Label(string.Format("${0:#,0}",Game.instance.state.total),"Profits Label (Game)");
		
		// Alpha is changed only after the day and profit labels are drawn, so only the time label
		// fades in. That label stays hidden until a warning message sets timer.
		Color fc = GUI.color;
		fc.a = fade;
		GUI.color = fc; //color fader
		
		//time remaining
		if (timer)
			GUILayout.Label(timer.GetText(),"Time Label (Game)");
		
		GUILayout.EndArea();
		
	}
	
	public void Main(){}
}
