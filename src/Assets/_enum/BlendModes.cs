/*
 * Twenty-eight blend modes, Normal as value 0 through AlphaBlend as 27; reordering changes stored
 * values.
 */
using UnityEngine;

[System.Serializable]
public enum BlendModes{
	Normal,
	Lighten,
	Darken,
	Multiply,
	MultiplyDouble,
	Average,
	Add,
	AddSmooth,
	Subtract,
	Difference,
	Negation,
	Screen,
	Exclusion,
	Overlay,
	SoftLight,
	HardLight,
	ColorDodge,
	ColorBurn,
	LinearDodge,
	LinearBurn,
	LinearLight,
	VividLight,
	PinLight,
	HardMix,
	Reflect,
	Glow,
	Phoenix,
	AlphaBlend
}
