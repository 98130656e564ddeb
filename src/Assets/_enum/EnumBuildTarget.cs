/*
 * Two build targets, Evvivan and Shockwave, as a serializable enum.
 */
using UnityEngine;

[System.Serializable]
public enum EnumBuildTarget{
	Evvivan,
	Shockwave
}
