/*
 * Collects named debug values grouped by category and draws them as labelled boxes on each GUI
 * pass. The static Add overloads format a value into a string and store it through Push in a
 * per-category Hashtable on the single live instance. OnGUI walks the categories and their keys in
 * sorted order and lays out one box per category side by side. Nothing is recorded or drawn unless
 * Global.instance.debug is set, and Add does nothing before an instance has woken.
 */
using System;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Library/Debug/Debug Watch")]
[Serializable]
public class DebugWatch : MonoBehaviour
{
	public Hashtable data;
	private static DebugWatch instance;
	/// <summary>
	/// Category used by the two-argument Add overloads. Begin swaps it and End restores " Misc", so
	/// calls made between a Begin/End pair land in one box.
	/// </summary>
	public static string defaultCategory = " Misc";

	public DebugWatch()
	{
		 data = new Hashtable();
	}

	public static void Add( string category, string name, float value )
	{
		if ( (! Global.instance.debug) || (! instance) )
			return;
		
		// Three decimals, so 2.71828 becomes "2.718".
		Push( category, name, String.Format( "{0:0.000}", value ) );
	}

	public static void Add( string name, float value )
	{
		Add( defaultCategory, name, value );
	}

	public static void Add( string category, string name, int value )
	{
		if ( (! Global.instance.debug) || (! instance) )
			return;
		
		// Group separators and no decimals, so 1234567 becomes "1,234,567" under a culture that
		// groups with commas.
		Push( category, name, String.Format( "{0:#,0}", value ) );
	}

	public static void Add( string name, int value )
	{
		Add( defaultCategory, name, value );
	}	
	
	public static void Add( string category, string name, bool value )
	{
		if ( (! Global.instance.debug) || (! instance) )
			return;
		
		Push( category, name, value.ToString() );
	}

	public static void Add( string name, bool value )
	{
		Add( defaultCategory, name, value );
	}
	
	public static void Add( string category, string name, Vector3 value )
	{
		if ( (! Global.instance.debug) || (! instance) )
			return;
		
		Push( category, name, value.ToString() );
	}

	public static void Add( string name, Vector3 value )
	{
		Add( defaultCategory, name, value );
	}

	public static void Add( string category, string name, string value )
	{
		if ( (! Global.instance.debug) || (! instance) )
			return;
		
		Push( category, name, value );
	}
	
	public static void Add( string name, string value )
	{
		Add( defaultCategory, name, value );
	}

	public static void Begin( string category )
	{
		defaultCategory = category;	
	}

	public static void End()
	{
		defaultCategory = " Misc";	
	}
	
	private static void Push( string category, string name, string value )
	{
		var h = GetCategory( category );
		h[name] = value;
	}

	private static Hashtable GetCategory( string category )
	{
		// A category is created on the first Push to it and kept in instance.data.
		if ( instance.data[category] != null )
			return (Hashtable) instance.data[category];
		
		Hashtable h = new Hashtable();
		instance.data[category] = h;
		
		return h;
	}
	
	public void  Awake()
	{
		// The first DebugWatch to wake becomes the instance. Later ones remove their own
		// component, so only one set of data is drawn.
		if (! instance)
			instance = this;
		else
			Destroy(this);
	}

	public void  LateUpdate()
	{

		if (! Global.instance.debug)
			return;
	}

	public void  OnGUI()
	{

		if (! Global.instance.debug)
			return;
		
		GUI.depth = -1000;
		GUILayout.BeginHorizontal();
		string msg;
		
		var keys = Helpers.GetSortedHashtableKeys( data );
		for( int i = 0, ii = keys.Length; i < ii; ++i )
		{
			var categoryName = keys[i];
			GUILayout.BeginVertical("box");
			msg = String.Format( "{0}:\n", categoryName );
			var category = (Hashtable) data[categoryName];
			var keys2 = Helpers.GetSortedHashtableKeys( category );
			for( int j = 0, jj = keys2.Length; j < jj; ++j )
			{
				var key = keys2[j];
				var value = (string) category[key];
				msg += String.Format( "{1}: {0}\n", value, key.PadLeft( 0 ) );
			}
			GUILayout.Label( msg );
			GUILayout.EndVertical();
		}
		
		if ( Event.current.type == EventType.Repaint )
			Clear();
	}
	
	private void  Clear()
	{
		var h = new Hashtable();
	}

	public void  Main(){}
}
