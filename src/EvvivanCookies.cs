/*
 * Stores small key-value settings in one of two places. In the web player, values live in a static
 * table filled once from the page URL's query and each Set also posts the value to the server
 * without waiting; elsewhere PlayerPrefs holds them. The getters return "", 0 or 0 for missing
 * keys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Text;

[AddComponentMenu( "Evvivan/Evvivan Cookies" )]
[System.Serializable]
public class EvvivanCookies : MonoBehaviour
	{
	public static Hashtable		data	= new Hashtable();
	
	public void Awake()
		{
		// The table is static, so the URL is parsed only once per session.
		if (data.Count > 0)
			return;
		
		try
			{
			// Needs exactly one '?'; the query is URL-unescaped, base64-decoded as UTF-8, split
			// into pairs on character 29 and into key and value on character 30. Any failure is
			// logged, and entries stored before it remain.
			string[]		pieces			= Application.absoluteURL.Split("?"[0]);
			if (pieces.Length == 2)
				{
				string		utf8			= Encoding.UTF8.GetString( Convert.FromBase64String( WWW.UnEscapeURL(pieces[1]) ) );
				string[]	sets			= utf8.Split( Convert.ToChar(29) );
				foreach (string set in sets)
					{
					string[]	pair		= set.Split( Convert.ToChar(30) );
					if (pair.Length == 2)
						data[pair[0]]		= pair[1];
					}
				}
			}
		catch ( Exception ex )
			{
			Debug.LogWarning( "EvvivanCookies failed to parse data: " + ex );
			}
		}
	
	public static void Set( string key, object value )
		{
		if (Evvivan.instance.isWebPlayer)
			{
			// Stored as a string so the typed getters parse it later.
			string s		= Helpers.GenericToString( value );
			data[key]		= s;							// optimistic trust
			
			EvvivanForm form = Evvivan.GetForm();
			form.AddField( "key",			key );
			form.AddField( "value",			s );
			WWW w			= form.Submit("set_option");	// post w/o wait
			}
		else
			{
			Type		t	= value.GetType();
			// Only float, int and string go to PlayerPrefs; any other type is logged and not
			// stored.
			if (t == typeof(float))
				PlayerPrefs.SetFloat( key, (float) value );
			else if (t == typeof(int))
				PlayerPrefs.SetInt( key, (int) value );
			else if (t == typeof(string))
				PlayerPrefs.SetString( key, (string) value );
			else
				Debug.LogWarning( "EvvivanCookies.Set() can't handle type: " + value.GetType().ToString() );
			}
		}

	public static string GetString( string key )
		{
		string s	= "";
		if (Evvivan.instance.isWebPlayer)
			{
			// Missing keys give the default, with a warning only in the editor.
			if (data[key] == null)
				{
				if (Application.isEditor)
					Debug.LogWarning( "EvvivanCookies key not found: " + key );
				return "";
				}

			s	= (string) data[key];
			return s;
			}
		else
			return PlayerPrefs.GetString(key, "");
		}
	
	public static int GetInt( string key )
		{
		int s	= 0;
		if (Evvivan.instance.isWebPlayer)
			{
			if (data[key] == null)
				{
				if (Application.isEditor)
					Debug.LogWarning( "EvvivanCookies key not found: " + key );
				return 0;
				}

			try
				{
				// Unparsable values are logged and 0 is returned.
				s	= int.Parse( (string) data[key], CultureInfo.InvariantCulture.NumberFormat );
				}
			catch ( Exception ex )
				{
				Debug.LogWarning( "Float parse error on: " + data[key] );
				}
			return s;
			}
		else
			return PlayerPrefs.GetInt(key, 0);
		}
	
	public static float GetFloat( string key )
		{
		float s	= 0;
		if (Evvivan.instance.isWebPlayer)
			{
			if (data[key] == null)
				{
				if (Application.isEditor)
					Debug.LogWarning( "EvvivanCookies key not found: " + key );
				return 0;
				}
				
			try
				{
				// Invariant culture means "1.5" parses the same under any locale.
				s	= float.Parse( (string) data[key], CultureInfo.InvariantCulture.NumberFormat );
				}
			catch ( Exception ex )
				{
				Debug.LogWarning( "Float parse error on: " + data[key] );
				}
			return s;
			}
		else
			return PlayerPrefs.GetFloat(key, 0);
		}
	}
