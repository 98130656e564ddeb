/*
 * Runs the pre-game logo sequence as a Start coroutine. It fades the partner logo, optionally
 * fades and hides the second logo, and then enters the login flow. On web player builds for
 * EnumBuildTarget.Evvivan, login starts only if the page URL contains one of validUrls. OnGUI
 * draws a system requirements window when show is 1.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Scenes/Pregame Logos")]
public class SceneLogos : MonoBehaviour
{
	public GUITexture logoPartner = null;
	
	public GUITexture logoFlashbang = null;
	
	public bool fadeFlashbangLogo = false;
	
	public int show = 0;
	
	public System.String[] validUrls = null;
	
	public IEnumerator Start()
	{
		yield return new WaitForSeconds(1.5F);
		
		float timer = 0.5F;
		while ( timer > 0 )
		{
			// Alpha starts at 0.5 and drops by 0.8 per second, so each fade takes about 0.625
			// seconds.
			timer -= UnityEngine.Time.deltaTime * 0.8F;
			
			Color color = logoPartner.color;
			color.a = timer;
			logoPartner.color = color;
			
			yield return null;
		}
		
		if ( fadeFlashbangLogo )
		{
			yield return new WaitForSeconds(1.5F);
			
			timer = 0.5F;
			
			while ( timer > 0 )
			{
				timer -= UnityEngine.Time.deltaTime * 0.8F;
				
				Color color = logoFlashbang.color;
				color.a = timer;
				logoFlashbang.color = color;
				
				yield return null;
			}
			
			logoFlashbang.enabled = false;
		}
		
		yield return new WaitForSeconds(1);
		
		if ( Evvivan.instance.isWebPlayer )
		{
			if ( Global.use.build == EnumBuildTarget.Evvivan )
			{
				System.Boolean valid = false;
				
				System.String[] validUrls1 = validUrls;
				
				// A single matching entry is enough, and with no match the scene stays on the
				// logos.
				for ( int i = 0; i < validUrls1.Length; i++ )
				{
					System.String str = validUrls1[i];
					if ( UnityEngine.Application.absoluteURL.Contains(str) )
					{
						valid = true;
					}
				}
				
				if ( valid )
				{
					Global.instance.FlowLogin(false);
				}
			}
			else
			{
				Global.instance.FlowLogin(false);
			}
		}
		else
		{
			Global.instance.FlowLogin(false);
		}
	}
	
	public void OnGUI()
	{
		// Only a show value of 1 draws anything.
		switch ( show )
		{
			case 1:
				GUIHardware();
				
				break;
		}
	}
	
	public void GUIHardware()
	{
		GUILayout.BeginArea(Helpers.RectCentered(250, 150), "System Requirements Not Met", "window");
		
		GUILayout.Label("Unfortunately, your computer isn't fast enough to play Jetpack Brontosaurus.  Why not try one of our other games?");
		GUILayout.Label("Specifically, your video card does not support pixel/fragment shaders.");
		
		GUILayout.EndArea();
	}
}
