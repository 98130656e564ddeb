/*
 * Records one scoring occurrence with its position, type, variant, points, combo and times, and
 * flattens it to a "**"-separated string.
 */
using System;
using System.Globalization;

using UnityEngine;

[System.Serializable]
public class DataScoreEvent {
	public Vector3 position;
	
	public string type;
	public string variant;
	public string typeVariant;
	
	public int points;
	public int combo;
	
	public float levelTime;
	public float gameTime;
	
	public string id;
	
	public DataScoreEvent(string type, string variant, int points, int combo, Vector3 position, float levelTime, float gameTime, string id) {
		// The defaults set here are all overwritten by the arguments below, so the stored values
		// are exactly those passed in.
		this.position = Vector3.zero;
		
		this.type = string.Empty;
		this.variant = string.Empty;
		this.typeVariant = string.Empty;
		
		this.points = 0;
		this.combo = 0;
		
		this.levelTime = 0.0f;
		this.gameTime = 0.0f;
		
		this.id = string.Empty;
		
		this.position = position;
		this.type = type;
		this.variant = variant;
		this.points = points;
		this.combo = combo;
		this.levelTime = levelTime;
		this.gameTime = gameTime;
		this.id = id;
		
		// Combined key used by DataScores for its type-and-variant totals; type "coin" with
		// variant "gold" gives "coin-gold".
		this.typeVariant = string.Format("{0}-{1}",type,variant);
	}
	
	
	/// <summary>
	/// Invariant culture keeps a dot as the decimal point in any locale; a "**" inside type,
	/// variant or id would make the fields ambiguous when split.
	/// </summary>
	public override string ToString() {
		return 
		position.x.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		position.y.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		position.z.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		type+"**" +
		variant+"**" +
		points.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		combo.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		levelTime.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		gameTime.ToString(NumberFormatInfo.InvariantInfo)+"**" +
		id;
	}
}
