/*
 * Drives a gameplay camera whose facing and screen effects blend between a calm and a rage look by
 * RageManager.instance.minotaurRage. Update aims this object at the minotaur's pin by mixing a
 * lagging calm direction with an immediate rage direction. UpdateCamera then copies that transform
 * onto the real camera and applies field of view, shake and PostProcessing settings.
 * effectsMultiply scales most of those effects, and _MinotaurDied fades it to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MainGameplayCamera : CameraStateBase
{
	public UnityEngine.Color calmGlowColor = new Color(0.52f, 0.67f, 1.0f, 1.0f);
	public UnityEngine.Color rageGlowColor = new Color(1.0f, 0.73f, 0.27f, 1.0f);
	public float calmFieldOfView = 60f;
	public float rageFieldOfView = 20f;
	public float rageShakeSpeed = 0.3f;
	public float rageShakeStrength = 1f;
	public float rageBlurSpeed = 0.5f;
	public float rageBlurMultiplier = 3f;
	public float rageBlurOffset = -0.5f;
	public float deadZone = 10f;
	public float followSpeedFactor = 0.1f;

	private Vector3 calmForward = Vector3.zero;
	private Vector3 rageForward = Vector3.zero;
	
	public float effectsMultiply = 1.0f;
	
	public override void OnStart()
	{
		var cameraSystems = FindObjectsOfType(typeof(CameraStateMachine));
		for(int i=0; i<cameraSystems.Length; i++)
			(cameraSystems[i] as CameraStateMachine).StartState(stateName);
		
		// Both directions start at the current facing, so the first blend has no jump.
		calmForward = transform.forward;
		rageForward = transform.forward;
		
		Messenger.instance.Listen( "minotaur", this );
	}

	public void Update()
	{
		if (Minotaur.instance == null)
			return;
		
		Vector3 pin = Minotaur.instance.controls.pin.position;
		Vector3 forward = (pin - transform.position).normalized;
		
		float d = Vector3.Angle( calmForward, forward )
			;
		// The calm direction moves only past the dead zone. At 10.5 degrees off with deadZone 10
		// the step is 0.5*0.1*deltaTime, and from 11 degrees on it stays at 0.1*deltaTime.
		calmForward = Vector3.Slerp	( calmForward, forward, 
			Mathf.Clamp01(d - deadZone) * followSpeedFactor * Time.deltaTime );
		rageForward = forward;
		
		// A rage of 0 keeps the calm view, and a rage of 1 looks straight at the pin.
		Vector3 mixed = Vector3.Slerp( calmForward, rageForward, RageManager.instance.minotaurRage );
		transform.rotation = Quaternion.LookRotation( mixed, Vector3.up );
	}
	
	public override void UpdateCamera(Camera camera)
	{
		// copy the transforms
		camera.transform.position = transform.position;
		camera.transform.rotation = transform.rotation;
		
		// main rage camera effects
		camera.fieldOfView = Mathf.Lerp(calmFieldOfView, rageFieldOfView, 
			RageManager.instance.minotaurRage * effectsMultiply);
		
		// rage shake
		camera.transform.position += Vector3.Lerp(
			Vector3.zero,
			SmoothRandom.GetVector3(rageShakeSpeed) * rageShakeStrength, 
			RageManager.instance.minotaurRage * effectsMultiply);

		// blur & textureblend effects
		var p = camera.GetComponent(typeof(PostProcessing)) as PostProcessing;
		if (p && p.enabled)
		{
			var textureStrength = Mathfx.Clerp(RageManager.instance.minotaurRage, 1.7f) 
				+ 0;
			textureStrength = Mathf.Clamp01( textureStrength );
			
			p.textureBlendOptions.textureTint.a = Mathf.Lerp(0f, 0.5f, textureStrength * effectsMultiply);
			
			float death = Mathfx.Clerp(Minotaur.instance.dead, 3.5f);
			
			float blur = (SmoothRandom.Get( rageBlurSpeed ) + rageBlurOffset) * rageBlurMultiplier;
			blur = Mathf.Clamp( blur, 0.2f, 0.7f );
			p.screenBlurOptions.amount = Mathf.Clamp( 
				Mathf.Lerp(0f, blur, RageManager.instance.minotaurRage) + death,
				0f,
				0.8f) * effectsMultiply;
			
			p.glowOptions.color = Color.Lerp(calmGlowColor, rageGlowColor, RageManager.instance.minotaurRage * effectsMultiply);
		}
	}

	public IEnumerator _MinotaurDied(MessageMinotaurDied msg)
	{
		// t reaches 1 after about 1.4 seconds. The last assignment forces an exact zero, because
		// the loop stops before t hits 1.
		for (float t = 0; t < 1; t+=Time.deltaTime / 1.4f)
		{
			effectsMultiply = 1 - Mathfx.Clerp(t, 1.4f);
			yield return null;
		}
		effectsMultiply = 0;
	}
}
