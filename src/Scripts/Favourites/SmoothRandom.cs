using UnityEngine;

// Smooth noise over time (camera shake, blur wobble): values drift, never jump.
public class SmoothRandom
{
	// 0..1
	public static float Get(float speed)
	{
		return Noise(Time.time * speed * 3f, 0) * 0.5f + 0.5f;
	}

	// each axis -1..1
	public static Vector3 GetVector3(float speed)
	{
		float t = Time.time * speed * 3f;
		return new Vector3(Noise(t, 1), Noise(t, 2), Noise(t, 3));
	}

	// value noise: random values at whole numbers, eased in between; -1..1
	static float Noise(float x, int seed)
	{
		int i = Mathf.FloorToInt(x);
		float f = x - i;
		return Mathf.Lerp(Lattice(i, seed), Lattice(i + 1, seed), f * f * (3 - 2 * f));
	}

	static float Lattice(int i, int seed)
	{
		unchecked
		{
			int n = i * 374761393 + seed * 668265263;
			n = (n ^ (n >> 13)) * 1274126177;
			return (n & 0xffff) / 32767.5f - 1f;
		}
	}
}
