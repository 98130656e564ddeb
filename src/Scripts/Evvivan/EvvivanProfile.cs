/*
 * Player profile whose game data lives in a Hashtable of strings. Typed getters parse and setters
 * format with the invariant culture, so stored numbers read the same on every locale. The AddTo
 * helpers combine one read and one write.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Globalization;

[Serializable]
public class EvvivanProfile
{
	public string hash;
	public string name;
	public string email;
	public string password;

	public bool online;
	public bool guest;
	/// <summary>
	/// The setters here store strings, and GetInt and GetFloat parse them on every read, so a
	/// non-numeric value under a key throws at read time.
	/// </summary>
	public Hashtable gameData;

	public EvvivanProfile()
	{
		this.online = false;
		this.guest = false;
		this.gameData = new Hashtable();
	}

	public string GetString( string key, string defaultValue )
	{
		if (gameData.Contains(key))
			return (gameData[key] as string);
		else
			return defaultValue;
	}

	public int  GetInt( string key, int defaultValue )
	{
		 if (gameData.Contains(key))
			return int.Parse(gameData[key] as string, CultureInfo.InvariantCulture.NumberFormat);
		else
			return defaultValue;
	}

	public float  GetFloat( string key, float defaultValue )
	{
		 if (gameData.Contains(key))
			return float.Parse(gameData[key] as string, CultureInfo.InvariantCulture.NumberFormat);
		else
			return defaultValue;
	}

	public string SetString( string key, string value )
	{
		gameData[key] = value;
		return value;
	}

	public int SetInt( string key, int value )
	{
		gameData[key] = value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		return value;
	}

	public float SetFloat( string key, float value )
	{
		// Invariant formatting writes 1.5f as "1.5" even on a locale that uses a decimal comma,
		// which matches what GetFloat parses.
		gameData[key] = value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		return value;
	}

	public int AddToInt( string key, int value )
	{
		// A missing key counts as 0. checked makes a sum past int.MaxValue throw OverflowException
		// instead of wrapping, and the stored value is then left unchanged.
		return SetInt(key, checked(GetInt(key, 0) + value));
	}

	public float AddToFloat( string key, float value )
	{
		return SetFloat(key, GetFloat(key, 0.0f) + value );
	}

	public void DebugPrint()
	{
		foreach( string key in gameData.Keys )
		{
			Debug.Log( key + ": " + gameData[key] );
		}
	}

	public void  Main(){}
}
