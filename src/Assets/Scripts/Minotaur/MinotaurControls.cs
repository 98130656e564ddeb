/*
 * Each physics step, reads the Vertical and Horizontal axes and turns the body about the world Y
 * axis. It then eases the rigidbody's horizontal velocity toward the flattened facing direction.
 * An upgrade value read once in Start scales both the turning and the speed. Input counts as zero
 * while Minotaur.instance is missing or has killInput set.
 */
using UnityEngine;

[AddComponentMenu("Minotaur/Minotaur Controls")]
public class MinotaurControls : MonoBehaviour {
	public Transform pin;
	public float speed = 3.0f;
	public float turnSpeed = 150.0f;
	public float traction = 10.0f;
	public float speedUpgradeBonus = 0.5f;
	float speedScale = 1.0f;
	public void Start() {
		// With the default bonus of 0.5, a GetPercentByIndex result of 0.4 gives 1 + 0.5 * 0.4 =
		// 1.2, so the minotaur turns and moves 20% faster.
		speedScale = 1.0f + speedUpgradeBonus * Game.instance.state.upgrades.GetPercentByIndex(3);
	}
	public void FixedUpdate() {
		float move = 0.0f;
		float turn = 0.0f;
		if(Minotaur.instance && !Minotaur.instance.killInput) {
			move = Input.GetAxis("Vertical");
			turn = Input.GetAxis("Horizontal");
		}
		transform.rotation = Quaternion.Euler(0, turn * turnSpeed * speedScale * Time.deltaTime, 0) * transform.rotation;
		// Forward is the body's up axis, flattened onto the ground plane so that a tilted body
		// still drives level.
		Vector3 facing = transform.up;
		facing.y = 0;
		facing.Normalize();
		Vector3 velocity = rigidbody.velocity;
		Vector3 wanted = facing * move * speed * speedScale;
		// The current vertical velocity is kept, so the easing below steers only horizontally and
		// never fights gravity or jumps.
		wanted.y = velocity.y;
		// Each step closes traction * deltaTime of the gap: at 10 and a 0.02 s fixed step, that is
		// 20% per step.
		rigidbody.velocity = Vector3.Lerp(velocity, wanted, traction * Time.deltaTime);
	}
}
