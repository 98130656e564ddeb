/*
 * Shows a button that plays a click sound and tells Game the animatic is finished, but only once
 * the GameUpgrade level can be loaded from the stream.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class SceneAnimaticSimple : MonoBehaviour
{
	public GUISkin titleSkin = null;
	
	public void OnGUI()
	{
		GUI.skin = titleSkin;
		
		GUI.matrix = Global.instance.guiMatrix;
		
		if ( Application.CanStreamedLevelBeLoaded((int)Levels.GameUpgrade) )
		{
			if ( GUI.Button(new Rect(400, 612.5F, 200, 50), string.Empty, "Continue (Summary)") )
			{
				MenuSoundManager.instance.StartCoroutine(MenuSoundManager.instance.TitleButtonSound());
				
				Game.instance.Animatic_Finished();
			}
		}
		else
		{
			// Progress is a fraction, so 0.456 shows as Downloading...45.6%.
			GUI.Label(new Rect(425, 612.5F, 200, 50), System.String.Format("Downloading...{0:0.0}%", Application.GetStreamProgressForLevel((int)Levels.GameUpgrade) * 100), "Loading");
		}
	}
}
