/*
 * Each physics step, copies the target's world rotation onto this object; it does nothing while no
 * target is set.
 */
using UnityEngine;

[AddComponentMenu("Game Physics/Rigidbody Mimic Rotation")]
public class RigidbodyMimicRotation : MonoBehaviour {
	public Transform target;
	public void FixedUpdate() {
		if(!target) return;
		transform.rotation = target.rotation;
	}
}
