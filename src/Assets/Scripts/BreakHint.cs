/*
 * Pauses the game behind a dimmed screen with a popup about breaking things. FadeIn sets
 * Time.timeScale to 0 and fades the popup in. The OK button or the Return key starts FadeOut,
 * which fades the popup over about a second, sets timeScale back to 1 and destroys the GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[UnityEngine.AddComponentMenu("Gameplay/Hint Popups/Break Hint")]
public class BreakHint : MonoBehaviour
{
	public GUISkin skin;
	public Rect rect;
	private bool isDone = false;
	private float fade = 0;
	
	public void Start()
	{
		StartCoroutine(FadeIn());
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		// The blackout's alpha is half of fade, so at fade 1 the whole screen is covered in dark
		// grey at 0.5 opacity.
		GUI.color = new Color(0.2f, 0.2f, 0.2f, 0.5f * fade);
		GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, "blackoutbutton");
		
		GUI.color = Color.white;
		Color guiColor = GUI.color;
		guiColor.a = fade;
		GUI.color = guiColor;
		GUILayout.BeginArea(rect,"Breaking Things", "window");
		GUILayout.Label("Oops!  You just broke something.  You have two options:");
		GUILayout.Label("1) BREAK MORE STUFF", "labelheader");
		GUILayout.Label("Your rage insurance will kick in and you'll start MAKING money.  Trash the place.");
		GUILayout.Label("2) BE CAREFUL", "labelheader");
		GUILayout.Label("Calm down and serve customers.  Avoid breaking things; customers don't like it.");
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("OK"))
		{
			StartCoroutine( FadeOut() );
		}
		GUILayout.EndArea();
	}
	
	public void Update()
	{
		if(Input.GetKeyDown("return")) StartCoroutine( FadeOut() );
	}
	
	public IEnumerator FadeIn()
	{
		Time.timeScale = 0;
		
		while(fade < 1)
		{
			if(isDone) yield break;
			// Time.deltaTime is 0 while timeScale is 0, so the fade is driven by
			// Global.realDeltaTime instead; dividing by 0.5 reaches full opacity in about half a
			// second.
			fade += Global.realDeltaTime / 0.5f;
			yield return null;
		}
		fade = 1;
		yield break;
	}
	
	public IEnumerator FadeOut()
	{
		// With this guard, repeated OK clicks or Return presses during the fade start only one
		// fade-out, and timeScale is restored only once.
		if(isDone) yield break;
		isDone = true;
		
		while(fade > 0)
		{
			fade -= Global.realDeltaTime;
			yield return null;
		}
		fade = 0;
		
		Time.timeScale = 1;
		
		Destroy(gameObject);
		
		yield break;
	}
}
