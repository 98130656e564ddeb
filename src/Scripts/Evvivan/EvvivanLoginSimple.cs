/*
 * Fetches a player profile from the server by hash inside a coroutine. It builds an EvvivanProfile
 * from the reply lines, stores it on Evvivan.instance, and then raises isDone so callers polling
 * this component know the request has ended.
 */
using System;
using UnityEngine;
using System.Collections;

[AddComponentMenu( "Evvivan/Evvivan Login (Simple)" )]
[Serializable]
public class EvvivanLoginSimple : MonoBehaviour
{
	/// <summary>
	/// Cleared at the start of GetProfile and set only after the response has been handled, whether
	/// the request succeeded or not.
	/// </summary>
	public bool isDone;
	static public EvvivanLoginSimple instance;
	
	public EvvivanLoginSimple()
	{
		this.isDone = false;
	}

	public void Awake()
	{
		instance = this;
	}

	public IEnumerator  GetProfile( string hash )
	{
		this.isDone = false;
		var form = Evvivan.GetForm();
		
		// Add profile hash
		form.AddField( "hash", hash );
		
		// Complete and send to server
		var www =  form.Submit("player_get_profile");
		yield return www;
		
		// Extract EvvivanProfile data, build EvvivanProfile object and store it on the Evvivan singleton.
		var evvivanProfile =  new EvvivanProfile();
		// The new profile replaces Evvivan.instance.profile before the reply is checked, so a
		// failed request still leaves an offline profile there.
		Evvivan.instance.profile = evvivanProfile;
		
		if (www.error != null) {
			evvivanProfile.online = false;
		}
		else if ( form.OK() ) 
		{
			var data = form.GetLines();
			
			// Fixed reply layout: index 1 is the hash, 2 the name, 3 the password, 4 the email and
			// 5 the achievement data handed to LoadAchievements.
			evvivanProfile.hash = data[1];
			evvivanProfile.name = data[2];
			evvivanProfile.password = data[3];
			evvivanProfile.email = data[4];
			evvivanProfile.online = true;
			
			EvvivanAchievements.instance.LoadAchievements(data[5]);
			// Game data follows as key/value pairs starting at index 12, with the key at n*2+12
			// and its value at n*2+13.
			var gameDataCount = (data.Length - 11) / 2; //calculate the length of gameDataPairs
			if(gameDataCount > 0)
			{
				for( var n = 0; n < gameDataCount; ++n)
				{
					evvivanProfile.SetString(data[n*2+12], data[n*2+13]);
				}	
			}
			new MessageEvvivanLogin(evvivanProfile);
		}
		else if ( form.NotOK() ) 
		{
			evvivanProfile.online = false;
		}
		this.isDone = true;
		yield break;
	}

	public void  Main(){}
}
