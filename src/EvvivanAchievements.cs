/*
 * Tracks which achievement ids the player has won, as a table of id to 0 or 1 read from a
 * "id:score|id:score" string, and shows a popup for each new win. Did ignores calls until
 * LoadAchievements has run. Online, it marks the id, posts it and shows the points, name and
 * description from the reply; offline, it shows placeholder text. ShowAchievement fetches the id's
 * image before creating the popup, and SaveAchievements writes the table back in the load format.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[AddComponentMenu( "Evvivan/Evvivan Achievements" )]
[System.Serializable]

public class EvvivanAchievements : MonoBehaviour
	{
	public	Hashtable		status		= null;			// "AchievementID:HasHeBeenWon?" dataz
	public	bool			loaded		= false;
	
	[HideInInspector]
	public int				count		= 0;

	public static EvvivanAchievements	instance		= null;

    public void Awake()
        {
        if( instance == null )
			{
            instance	= this;
			transform.parent = null;
		    DontDestroyOnLoad( this.gameObject );
	        }
        else
            Destroy( gameObject );         
		}

	public void Start()
		{
		// debug
		if (Evvivan.instance.profile.hash == "debug")
			{
			// A "debug" hash loads an empty set: "" splits into one empty piece, which is skipped,
			// so status is empty and loaded becomes true.
			LoadAchievements( "" );
			return;
			}
		}
		
	public IEnumerator Did(int id)
		{
		if (Global.instance.debug)
			Debug.Log( "Completed achievement " + id, this );

		if (!loaded)
			yield break;

		if (Evvivan.instance.profile.online)
			{
			// An id not in the table counts as not yet won.
			if (!status.Contains(id))
				status[id]		= 0;

			if ((int) status[id] == 0)
				{
				// Marked before the request, so repeated calls while it runs post only once; the
				// mark stays even if the request fails.
				status[id]			= 1;
			
				EvvivanForm form		= Evvivan.GetForm();
				form.AddField("hash",		Evvivan.instance.profile.hash);
				form.AddField("id",			"" + id );
				WWW w				= form.Submit("player_achievement");
				yield return w;
				if (form.OK())
					{
					string[] lines	= form.GetLines();
					StartCoroutine( ShowAchievement( id, int.Parse( lines[1], CultureInfo.InvariantCulture.NumberFormat ), lines[2], lines[3] ) );
					}
				}
			}
		else if (!status.Contains(id) || (int) status[id] == 0)
			{
			// Offline wins show 0 points and fixed text.
			status[id]			= 1;
			StartCoroutine( ShowAchievement( id, 0, "achievement", "offline version" ) );
			}
		}

	public void DidWithoutYield( int id )
		{
		StartCoroutine( Did( id ) );
		}	
		
	public IEnumerator ShowAchievement( int id, int points, string name, string description )
		{
		// If the image fails, no popup appears, though the id is already marked won.
		WWW wImage			= new WWW( Evvivan.GetBaseURL( string.Format( "img/achievements/64/{0}.jpg", id ) ) );
		yield return wImage;
		
		if (wImage.error != null)
			{
			Debug.Log( "image fail " + wImage.error );
			yield break;
			}
		
		GameObject	go		= new GameObject( "achievement popup" );
				
		EvvivanAchievementPopup	popup	= (EvvivanAchievementPopup) go.AddComponent( typeof( EvvivanAchievementPopup ) );
		popup.texture		= wImage.texture;
		popup.achievement	= name;
		popup.description	= description;
		popup.points		= points;
		}
		
	public void LoadAchievements( string data )
		{
		// setup
		status		= new Hashtable();
		
		// "3:1|7:0" yields {3:1, 7:0}; pieces without exactly one colon are skipped, and
		// non-numeric parts throw.
		string[] pieces		= data.Split("|"[0]);
		foreach (string piece in pieces)
			{
			string[] ar		= piece.Split(":"[0]);
			if (ar.Length == 2)
				{
				int id		= int.Parse( ar[0], CultureInfo.InvariantCulture.NumberFormat );
				int score	= int.Parse( ar[1], CultureInfo.InvariantCulture.NumberFormat );
				status[id]	= score;
				}
			}
		
		loaded				= true;
		}

	public string SaveAchievements()
		{
		string ret = "";
		foreach (int id in status.Keys)
			ret		+= id + ":" + status[id] + "|";

		if (ret.Length == 0)
			return ret;
			
		// Drops the trailing '|' so the output matches the load format; an empty table gives "".
		return ret.Substring( 0, ret.Length - 1 );
		}
	}
