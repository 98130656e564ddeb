/*
 * Holds one named statistic as three float slots indexed by EnumRecordScope; GetValue, SetValue
 * and AddToValue check the index before touching a slot, and GetString formats a slot according to
 * the record type.
 */
using System;

using UnityEngine;

[System.Serializable()] // avoid crashes when refabbing, etc
public class DataRecord {
	public string name;
	public EnumRecordType type;
	public bool lowIsBetter;
	public float[] values;
	
	public DataRecord() {
		this.name = string.Empty;
		this.type = EnumRecordType.Int;
		this.lowIsBetter = false;
		// One slot per scope; each guard compares the scope's integer value with this length, so a
		// scope of 3 or more logs an error instead of throwing.
		this.values = new float[]{0,0,0};
	}
	
	public string GetString(EnumRecordScope scope) {
		float value = GetValue(scope);
		string r = string.Empty;
		switch(this.type) {
			case EnumRecordType.Int:
				// "#,0" groups thousands and rounds to a whole number, so 1234.6 shows as "1,235".
				r = string.Format("{0:#,0}",value);
				break;
			case EnumRecordType.Float:
				r = string.Format("{0:0.00}",value);
				break;
			case EnumRecordType.Time:
				r = Helpers.FormatTime(value);
				break;
			case EnumRecordType.Distance:
				r = string.Format("{0:0.00}m",value);
				break;
		}
		// A type that matches no case yields an empty string.
		return r;
	}
	
	public void SetValue(EnumRecordScope scope, float value) {
		if((int)scope >= values.Length) Debug.LogError("DataRecord.SetValue() out of range on "+name+", Scope: "+scope);
		else values[(int)scope] = value;
	}
	
	public float GetValue() {
		return GetValue(EnumRecordScope.Level);
	}
	
	public float GetValue(EnumRecordScope scope) {
		float r = 0.0f;
		// An out-of-range scope returns 0 after logging, so callers cannot tell it apart from a
		// stored zero.
		if((int)scope >= values.Length) Debug.LogError("DataRecord.GetValue() out of range on "+name+", Scope: "+scope);
		else r = values[(int)scope];
		return r;
	}
	
	public float GetLevel() {
		return GetValue(EnumRecordScope.Level);
	}
	
	public float GetGame() {
		return GetValue(EnumRecordScope.Game);
	}
	
	public float GetGlobal() {
		return GetValue(EnumRecordScope.Global);
	}
	
	public float AddToValue(EnumRecordScope scope, float add) {
		float r = 0.0f;
		if((int)scope >= values.Length) Debug.LogError("DataRecord.AddToValue() out of range on "+name+", Scope: "+scope);
		else {
			values[(int)scope] = values[(int)scope] + add;
			r = values[(int)scope];
		}
		return r;
	}
}
