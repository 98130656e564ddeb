/*
 * Tracks the minotaur's strength. Each dart that connects lowers targetStrength by the dart's
 * strength, and a removed dart gives it back. Update moves strength toward the target at
 * strengthSpeed per second, then scales the pose and the pin joint's spring by it. Once strength
 * reaches stunnedThreshold, it sends MessageMinotaurDied once. From then on it runs minotaur.alive
 * down to 0 over fallTime seconds, with dead as its complement.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur/Minotaur Muscles")]
public class MinotaurMuscles : MonoBehaviour {
	public MimicPose pose;
	public float targetStrength = 1.0f;
	public float strength = 1.0f;
	public float stunnedThreshold = 0.1f;
	public float strengthSpeed = 0.5f;
	public float fallTime = 0.5f;   // down before the day ends 0.3 s later and its jingle picks good or bad at 0.5 s
	[HideInInspector] public float pinBoost = 0.0f;
	[HideInInspector] public float jointBoost = 0.0f;
	[HideInInspector] public List<Dart> darts;
	Minotaur minotaur;
	float pinSpring;
	bool down = false;
	public void Awake() {
		darts = new List<Dart>();
	}
	public void Start() {
		minotaur = Minotaur.instance;
		// The spring is captured once at Start, so the per-frame scaling always starts from the
		// base value instead of compounding.
		pinSpring = minotaur.pin.slerpDrive.positionSpring;
	}
	public void DartConnect(Dart dart) {
		darts.Add(dart);
		targetStrength = Mathf.Clamp01(targetStrength - dart.strength);
	}
	public void DartDisconnect(Dart dart) {
		// Strength is given back only if the dart was really in the list, and never once the
		// minotaur is down, so a stun cannot be undone.
		if(darts.Remove(dart) && !down) {
			targetStrength = Mathf.Clamp01(targetStrength + dart.strength);
		}
	}
	public void Update() {
		float step = strengthSpeed * Time.deltaTime;
		// The change is capped at step per frame. At strengthSpeed 0.5, falling from 1 to the 0.1
		// threshold takes 0.9 / 0.5 = 1.8 s, however large the drop in targetStrength.
		strength += Mathf.Clamp(targetStrength - strength, -step, step);
		pose.SetStrength(strength * (1 + jointBoost));
		JointDrive drive = minotaur.pin.slerpDrive;
		drive.positionSpring = pinSpring * strength * (1 + pinBoost);
		minotaur.pin.slerpDrive = drive;
		// The down flag makes the death message go out only once, even though strength stays below
		// the threshold on later frames.
		if(!down && strength <= stunnedThreshold) {
			down = true;
			new MessageMinotaurDied(minotaur);
		}
		if(down) {
			minotaur.alive = Mathf.Max(0.0f, minotaur.alive - Time.deltaTime / fallTime);
			minotaur.dead = 1.0f - minotaur.alive;
		}
	}
}
