/*
 * Three spawn block shapes: LargeRectangle, LargeSquare and SmallSquare, LargeRectangle default.
 */
using UnityEngine;

[System.Serializable]
public enum SpawnBlockType{
	LargeRectangle,
	LargeSquare,
	SmallSquare
}
