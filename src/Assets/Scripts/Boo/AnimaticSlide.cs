/*
 * Serializable data for one animatic slide: a captioned image shown for visibleTime while it moves
 * and scales from its initial to its ending values.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AnimaticSlide
{
    public string caption;

    public float captionPosition;

    public Texture image;

    public float visibleTime;

    public Vector3 initialPosition;

    public Vector3 initialScale;

    public Vector3 endingPosition;

    public Vector3 endingScale;
}
