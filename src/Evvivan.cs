/*
 * Keeps one persistent object that holds the game's identity, the portal base URLs and the player
 * profile, and builds the form that every server request starts from. Awake picks the base URL
 * from the editor flag or, in the web player, from the host of the page, and derives backURL from
 * it. Start registers with the Messenger for "game" messages, and _NewGame runs NewGame, which
 * posts a game-begin request, keeps the returned log id and bumps play counters. SaveProfile
 * delivers a save message, then flattens the profile's gameData into one string and posts it with
 * the global records.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu( "Evvivan/Evvivan Main" )]
public class Evvivan : MonoBehaviour
	{
	/// <summary>
	/// Set only in Awake, so GetBaseURL, GetBackURL and backURL give the intended result only after
	/// the first instance has awoken.
	/// </summary>
	public static	string		baseURL;
	public static	string		backURL;
	
	public			int 		gameID		= 1;
	public			int			versionID	= 100;
	public			string		gameSlug	= "some-game";

	[HideInInspector]
	public 			int			gameLogID	= 0;

	public			EvvivanProfile			profile;

	[HideInInspector]
	public			bool					isWebPlayer		= false;
	[HideInInspector]
	public			bool					disabled		= false;
	public			GUISkin					evvivanSkin;

	public static	Evvivan					instance;
	
	public	void Awake()
		{
		// Any later copy destroys its own object, so only the first instance lives on across scene
		// loads.
		if (instance)
			{
			Destroy(gameObject);
			return;
			}

		instance			= this;
		// Detached first because DontDestroyOnLoad keeps only root objects.
		transform.parent	= null;
		DontDestroyOnLoad(this.gameObject);
		
		isWebPlayer			= Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
		
		if (Application.isEditor)
			baseURL = "http://staging.example/";
		else
			baseURL	= "http://portal.example/";

		if (isWebPlayer)
			{
			try {
				string[]		pieces		= Application.absoluteURL.Split("/"[0]);
				if (pieces.Length > 2)
					{
					// remove cdn from base URL
					if (pieces[2] == "cdn.portal.example")
						pieces[2] = "portal.example";
						
					baseURL = "http://" + pieces[2] + "/";
					}
				}
			catch (System.Exception ex)
				{
				Debug.LogWarning( "Unable to determine host." );
				}
			}

		// Built after the host override so it follows whichever host was chosen.
		backURL				= baseURL + "__game/";
		}

	public void Start()
		{
		// Receive NewGame
		Messenger.instance.Listen( "game", this );		
		}
	
	/// <summary>
	/// Needs instance and profile to be set; key is a random int from 0 to 49999, since
	/// Random.Range with ints excludes the upper bound.
	/// </summary>
	public static EvvivanForm GetForm()
		{
		EvvivanForm	form	= new EvvivanForm(1);
		form.AddField("versionid",		"" + instance.versionID);
		form.AddField("gameid",			"" + instance.gameID);
		form.AddField("key",			"" + Random.Range( 0, 50000 ));
		form.AddField("hash",			instance.profile.hash);
		// Stays 0 until NewGame gets a reply, then holds the server's id or -1 on failure.
		form.AddField("gamelogid",		instance.gameLogID);
		
		return form;
		}

	public static string GetBackURL( string url )
		{
		return backURL + url;
		}
	
	public static string GetBaseURL( string url )
		{
		return baseURL + url;
		}

	public static void TrackPageview( string href, string name )
		{
		Application.ExternalCall("EvvivanTrackPageview", href, name );
		}
	
	public static	bool	encrypt	= true;

	public IEnumerator NewGame()
		{
		EvvivanForm form			= GetForm();
		WWW w					= form.Submit("player_game_begin");

		yield return w;

		if (form.OK())
			{
			gameLogID = form.GetLineAsInt( 1 );
			
			string shortName	= form.GetLine( 2 );
			string fullName		= form.GetLine( 3 );
			
			Evvivan.TrackPageview( "/log/play/" + shortName, "Played " + fullName );
			}
		else
			gameLogID = -1;

		// Counters rise whether or not the server call succeeded.
		profile.AddToInt("_games_played", 1);
		profile.AddToInt("_games_played_sameversion", 1);
		}

	public void SaveProfile()
		{
		// The message is delivered before gameData is read below, so the buffer reflects the
		// profile as it stands after delivery.
		new MessageEvvivanSaveProfile(profile);
		Messenger.instance.Deliver();
			
		string buffer = "";
		
		// Entries score=5 and lives=3 give "score{|}5{*}lives{|}3{*}"; the order follows Hashtable
		// enumeration.
		foreach (DictionaryEntry iter in profile.gameData )
			buffer += iter.Key + "{|}" + iter.Value + "{*}";
			
		EvvivanForm form			= GetForm();
		form.AddField("data", buffer );
		if (RecordKeeper.instance)
			form.AddField("bestrecords", RecordKeeper.instance.SerializeRecords( EnumRecordScope.Global ) );
		// The request is sent and not yielded on, so the reply is never examined.
		WWW w					= form.Submit( "player_set_gamedata" );
		}

	public void SaveProfileWithoutYield()
		{
		SaveProfile();
		}

	/// <summary>
	/// Each character from 32 to 126 becomes 158 minus its code, mirroring that range: 'A' (65)
	/// becomes ']' (93) and space becomes '~'. Applying it twice restores the input; other
	/// characters pass through, and null gives "".
	/// </summary>
	public static string TextFlip(string str)
		{
		if (str == null)
			return "";
			
		string ret = "";
		
		for (int i = 0; i < str.Length; i++)
			{
			if (System.Convert.ToInt32(str[i]) < 32 || System.Convert.ToInt32(str[i]) > 126)
				ret += str[i];
			else
				ret += System.Convert.ToChar(94 - (System.Convert.ToInt32(str[i]) - 32) + 32);
			}
		
		return ret;
		}
		
	/// <summary>
	/// Only flips when the static encrypt flag is set.
	/// </summary>
	public static string TextRead( string str )
		{
		if (encrypt)
			return TextFlip( str );
		return str;
		}

	public void ErrorGeneric( string error )
		{
		Debug.Log( "web error: " + error );
		}
		
	/// <summary>
	/// Runs NewGame as a coroutine because it must yield on the web request.
	/// </summary>
	public void _NewGame( MessageNewGame msg )
		{
		StartCoroutine( NewGame() );
		}
	}
