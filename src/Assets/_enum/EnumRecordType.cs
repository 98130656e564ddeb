/*
 * Four record value kinds: Int, Float, Time and Distance, Int default.
 */
using UnityEngine;

[System.Serializable]
public enum EnumRecordType{
	Int,
	Float,
	Time,
	Distance
}
