/*
 * Drives one ConfigurableJoint so its body follows a target transform's local rotation. Awake
 * caches the starting local rotation and the slerp drive's spring and damper. FixedUpdate sets the
 * joint's goal every physics step, and SetStrength rescales all three drives from the cached
 * values.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("")]
[RequireComponent(typeof(ConfigurableJoint))]
public class MimicPiece : MonoBehaviour {
	public Transform target;
	public float strength = 1.0f;
	Quaternion initialRotation;
	float initialSpring, initialDamper;
	Transform transformC;
	ConfigurableJoint jointC;
	public void Awake() {
		transformC = transform;
		initialRotation = transformC.localRotation;
		jointC = (ConfigurableJoint)GetComponent(typeof(ConfigurableJoint));
		initialSpring = jointC.slerpDrive.positionSpring;
		initialDamper = jointC.slerpDrive.positionDamper;
	}
	public void FixedUpdate() {
		if(!target) return;
		// The target's inverse rotation is applied to the cached starting rotation, so the goal is
		// measured against this joint's own starting pose.
		jointC.targetRotation = Quaternion.Inverse(target.localRotation) * initialRotation;
	}
	public void SetStrength(float newStrength) {
		newStrength *= strength;
		if(newStrength < 0.0f) newStrength = 0.0f;
		// Scaling always starts from the values cached in Awake, so calls don't compound: with
		// strength 0.5, a newStrength of 2 restores the original spring.
		float damper = initialDamper * newStrength;
		float spring = initialSpring * newStrength;
		// JointDrive is a struct, so each drive is read, edited and assigned back.
		JointDrive drive = jointC.slerpDrive;
		drive.positionDamper = damper;
		jointC.slerpDrive = drive;
		drive = jointC.slerpDrive;
		drive.positionSpring = spring;
		jointC.slerpDrive = drive;
		drive = jointC.angularXDrive;
		drive.positionDamper = damper;
		jointC.angularXDrive = drive;
		drive = jointC.angularXDrive;
		drive.positionSpring = spring;
		jointC.angularXDrive = drive;
		drive = jointC.angularYZDrive;
		drive.positionDamper = damper;
		jointC.angularYZDrive = drive;
		drive = jointC.angularYZDrive;
		drive.positionSpring = spring;
		jointC.angularYZDrive = drive;
	}
}
