using UnityEngine;

/// <summary>
/// DO NOT MODIFY THE ORDER OF THESE VALUES!!! (These need to match Unity's build settings)
/// </summary>
[System.Serializable]
public enum Levels{
	Branding,
	Login,
	Loading,
	/// <summary>
	/// Title is index 3, which MusicManager compares with Application.loadedLevel.
	/// </summary>
	Title,
	Animatic,
	GameUpgrade,
	GamePlay
}
