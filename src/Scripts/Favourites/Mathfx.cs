using UnityEngine;

public class Mathfx
{
	// Easing curve over 0..1 (0 -> 0, 1 -> 1): power above 1 starts slow and ends fast.
	public static float Clerp(float value, float power)
	{
		return Mathf.Pow(Mathf.Clamp01(value), power);
	}
}
