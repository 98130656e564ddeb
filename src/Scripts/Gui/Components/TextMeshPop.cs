/*
 * Animates a text mesh with three curves sampled by elapsed time, driving its scale, upward
 * movement and alpha, and then destroys the object.
 */
using System;
using UnityEngine;

[AddComponentMenu("GUI/Text Event")]
[Serializable]
public class TextMeshPop : MonoBehaviour
{
	public TextMesh textMesh;
	public AnimationCurve curveScale;
	public AnimationCurve curveFade;
	public AnimationCurve curveMoveY;
	private Vector3 initialScale;
	private float time;
	private float lastTime;
	private Transform transformC;

	public TextMeshPop()
	{
		curveScale = AnimationCurve.Linear(0, 0, 1, 1);
		curveFade = AnimationCurve.Linear(0, 0, 1, 1);
		curveMoveY = AnimationCurve.Linear(0, 0, 1, 1);
		time = 0;
		lastTime = 0;
	}

	public void  Start()
	{
		initialScale = transform.localScale;
		transformC = transform;
		var lastKey = curveFade[curveFade.length - 1];
		// The lifetime is the time of curveFade's last key, so curveFade needs at least one key.
		Destroy(gameObject, lastKey.time);
	}

	public void  Update()
	{
		time += Time.deltaTime;
		transformC.localScale = initialScale * curveScale.Evaluate(time);
		// Moves by the change in curveMoveY since the last frame, so the total offset equals
		// curveMoveY(time) - curveMoveY(0). For example, values of 0.5 and then 0.6 move the text
		// up by 0.1.
		transformC.Translate(new Vector3(0, curveMoveY.Evaluate(time) - curveMoveY.Evaluate(lastTime), 0));
		var fadeValue = curveFade.Evaluate(time);
		var color = textMesh.renderer.material.color;
		color.a = fadeValue;
		textMesh.renderer.material.color = color;
		lastTime = time;
	}

	public void SetText( string text )
	{
		textMesh.text = text;	
	}

	public void  Main (){}
}
