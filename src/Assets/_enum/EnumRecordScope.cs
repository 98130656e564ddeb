/*
 * Three record scopes, Level, Game and Global; Level is value 0.
 */
using UnityEngine;

[System.Serializable]
public enum EnumRecordScope{
	Level,
	Game,
	Global
}
