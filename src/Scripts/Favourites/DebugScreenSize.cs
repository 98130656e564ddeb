/*
 * Shows the current screen size as a GUI label, in edit mode as well as play mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode()]
[Serializable]
[AddComponentMenu("Debug/Screen Size")]
public class DebugScreenSize : MonoBehaviour
{

	public DebugScreenSize()
	{
	}

	public void  OnGUI()
	{
		GUI.depth = 500;
		GUILayout.Label( Screen.width + " x " + Screen.height );
	}

	public void  Main(){}
}
