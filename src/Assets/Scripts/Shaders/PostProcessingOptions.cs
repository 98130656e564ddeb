/*
 * Plain serializable holders with no methods: each class groups the defaults of one effect so the
 * inspector can edit them as one foldout. Nothing checks the values, so a negative amount, zero
 * iterations or a min threshold above its max are all stored as given. Texture fields start null
 * until assigned.
 */
using UnityEngine;
using System;

// The settings of each PostProcessing effect (shown in the inspector).

[Serializable]
public class XRayOptions
{
	public Texture2D ramp;
	public Color color = Color.white;
	public float amount = 0.5f;
}

[Serializable]
public class EdgeDetectionOptions
{
	public float depthMultiplier = 1f;
	public Color color = Color.black;
	public float minDepthThreshold = 0.1f;
	public float maxDepthThreshold = 0.2f;
	public float minNormalsThreshold = 0.1f;
	public float maxNormalsThreshold = 0.2f;
}

[Serializable]
public class GlowOptions
{
	public Color color = Color.white;
	public int iterations = 3;
	public float spread = 0.7f;
}

[Serializable]
public class DepthOfFieldOptions
{
	public float focalDistance = 10f;
	public float focalRange = 5f;
	public int iterationsNear = 2;
	public int iterationsFar = 2;
	public float spread = 0.7f;
}

[Serializable]
public class ScreenBlurOptions
{
	public float amount = 0f;
	public int iterations = 3;
	public float spread = 0.7f;
}

[Serializable]
public class TextureBlendOptions
{
	public Color textureTint = Color.white;
	public Texture2D texture;
	public BlendModes blendMode = BlendModes.Multiply;
}
