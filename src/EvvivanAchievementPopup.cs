/*
 * Shows one achievement notice and removes itself. Start claims a stacking slot from the shared
 * count, waits a third of a real second per earlier slot, fades in over half a second, holds three
 * seconds, fades out and destroys the object. OnGUI draws the window at alpha a, each slot 130
 * units higher; OnDisable gives the slot back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu( "Evvivan/Evvivan Achievement Popup (Internal)" )]
[System.Serializable]
public class EvvivanAchievementPopup : MonoBehaviour
	{
	public	Texture2D		texture;
	public	string			achievement;
	public	string			description;
	public	int				points;
	
	private	float			a				= 0;
	private float			offset			= 0;

	public IEnumerator Start()
		{
		// wait for achievements to stack
		offset		= EvvivanAchievements.instance.count;
		EvvivanAchievements.instance.count++;
		yield return Global.instance.StartCoroutine( Global.instance.WaitForRealSeconds(offset/3) );
		
		// pop up
		while (a < 1)
			{
			// Two units per real second makes each fade last half a second.
			a += 2 * Global.realDeltaTime;
			yield return null;
			}
		a = 1;
		yield return Global.instance.StartCoroutine( Global.instance.WaitForRealSeconds( 3 ) );
		
		// fade out
		while (a > 0)
			{
			a -= 2 * Global.realDeltaTime;
			yield return null;
			}
			
		Destroy( gameObject );
		yield break;
		}

	public void OnGUI()
		{
		GUI.matrix			= Global.instance.guiMatrix;
		GUI.skin			= Evvivan.instance.evvivanSkin;
		
		Color col			= GUI.color;
		col.a				= a;
		GUI.color			= col;

		GUILayout.BeginArea( new Rect( 250, 600 - offset * 130, 530, 140 ), "New Evvivan Achievement!", "achievement_window" );
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label( texture );
		
		GUILayout.BeginVertical();
		
		GUILayout.Label( achievement + " (" + points + " points)", "achievement_name" );
		GUILayout.Label( description, "achievement_description" );
		
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		}

	public void OnDisable()
		{
		// Balances the increment in Start so later popups reuse the lowest slots.
		EvvivanAchievements.instance.count--;
		}
	}
