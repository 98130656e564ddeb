/*
 * Six upgrade levels, Level0 through Level5, with values 0 to 5.
 */
using UnityEngine;

[System.Serializable]
public enum EnumUpgradeLevel{
	Level0,
	Level1,
	Level2,
	Level3,
	Level4,
	Level5
}
