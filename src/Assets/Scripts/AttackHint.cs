/*
 * Shows a popup that fades in over about half a second when it starts, telling the player that
 * keys trigger moves. Start registers the component with Messenger under "minotaur"; when
 * _MoveTriggered is called with a move message, the popup fades out over about a second and then
 * destroys its own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[UnityEngine.AddComponentMenu("Gameplay/Hint Popups/Attack Hint")]
public class AttackHint : MonoBehaviour
{
	public GUISkin skin;
	public Rect rect;
	private bool isDone = false;
	private float fade = 0;
	
	public void Start()
	{
		Messenger.instance.Listen("minotaur", this);
		
		StartCoroutine(FadeIn());
	}
	
	public void _MoveTriggered(MessageMoveTriggered msg)
	{
		StartCoroutine(FadeOut());
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		
		Color guiColor = GUI.color;
		guiColor.a = fade;
		GUI.color = guiColor;
		
		GUILayout.BeginArea(rect,"Attacking", "window");
		GUILayout.Label("Each move is triggered by a keyboard key.  Space triggers a random move.");
		GUILayout.Label("Try it now...");
		GUILayout.EndArea();


	}
	
	public IEnumerator FadeIn()
	{
		while(fade < 1)
		{
			if(isDone) yield break;
			fade += Time.deltaTime / 0.5f;
			yield return null;
		}
		fade = 1;
		yield break;
	}
	
	public IEnumerator FadeOut()
	{
		// Setting isDone first makes a FadeIn that is still running stop on its next frame, so it
		// can no longer raise fade against this fade-out.
		isDone = true;
		
		while(fade > 0)
		{
			fade -= Time.deltaTime;
			yield return null;
		}
		
		fade = 0;
		
		Destroy(gameObject);
		
		yield break;
	}
}
