/*
 * Draws the title menu with immediate-mode GUI on every OnGUI call, in coordinates scaled by
 * Global's guiMatrix. One flag switches between the main menu and an alternate screen whose only
 * change is the background texture, rules or credits, and Back restores the title background. Play
 * appears only once the Animatic level has streamed in, with a download percentage shown until
 * then. Play hands off to Game through SendMessage, plays button sounds and stops the current
 * song. The user button forces a logout and loads the login level.
 */
using UnityEngine;

[AddComponentMenu("Scenes/Title")]
public class SceneTitle : MonoBehaviour
{
	public GUISkin titleSkin;
	public GUITexture background;

	public Texture2D backgroundTitle, backgroundRules, backgroundStory, backgroundCredits;

	public GameObject effects;

	bool showAlternateScreen = false;
	
	public void OnGUI()
	{
		GUI.skin = titleSkin;
		GUI.matrix = Global.instance.guiMatrix;
		
		if( showAlternateScreen )
		{
			// Buttons carry empty text; their look comes entirely from the named skin style.
			if( GUI.Button( new Rect( 400, 612.5f, 200, 50 ), string.Empty, "Back (Title)" ) )
			{
				showAlternateScreen = false;
                background.texture = backgroundTitle;
			}
		}
		else
		{
			GUI.Label( new Rect( 250, 345f, 500, 82.5f ), "Welcome, " + Evvivan.instance.profile.name + "!", "Centered Text" );
			
			if( Application.CanStreamedLevelBeLoaded( (int)Levels.Animatic ) )
			{
				if( GUI.Button( new Rect( 400, 412.5f, 200, 62.5f ), string.Empty, "Play (Title)" ) )
				{
					Game.instance.SendMessage( "Title_PlayGame" );
                    MenuSoundManager.instance.StartCoroutine(MenuSoundManager.instance.TitleButtonSound());
                    MenuSoundManager.instance.TitleButton2();
                    MusicManager.instance.StartCoroutine(MusicManager.instance.StopSong());
				}
			}
			else
			{
				// Stream progress runs from 0 to 1, so 0.4567 shows as "Downloading...45.7%".
				GUI.Label( new Rect( 425F, 412.5f, 200, 62.5f ), string.Format( "Downloading...{0:0.0}%", Application.GetStreamProgressForLevel( (int)Levels.Animatic ) * 100 ), "Loading" );
			}
			
			if( GUI.Button( new Rect( 400, 487.5f, 200, 62.5f ), string.Empty, "Rules (Title)" ) )
			{
				showAlternateScreen = true;
				background.texture = backgroundRules;
                MenuSoundManager.instance.StartCoroutine(MenuSoundManager.instance.TitleButtonSound());
			}

			if (GUI.Button(new Rect(400, 562.5f, 200, 62.5f), string.Empty, "Credits (Title)"))
			{
				showAlternateScreen = true;
				background.texture = backgroundCredits;
                MenuSoundManager.instance.StartCoroutine(MenuSoundManager.instance.TitleButtonSound());
			}
			
			if( GUI.Button( new Rect( 0+250, 50+575, 500, 62.5f ), "Not " + Evvivan.instance.profile.name + "? Click here to change user" ) )
			{
				// The flag is set before loading so the login scene sees it when it starts.
				EvvivanLogin.forceLogout = true;
				Application.LoadLevel((int)Levels.Login);
			}
			
			GUI.Label( new Rect( 0, 0, 50, 50 ), Global.use.gameVersion );
		}
	}
}
