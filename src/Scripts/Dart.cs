using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gameplay/Dart")]
[RequireComponent(typeof(ConfigurableJoint))]
public class Dart : MonoBehaviour
{

	public float breakForce = 3.5f;
	public float breakForceBristle = 1f;
	public float strength = 0.1f;

	public Collider headCollider;

	bool isDead = false;
	bool isAttached = false;

	[HideInInspector] public ConfigurableJoint joint;
	[HideInInspector] public MimicPiece mimicPiece;

	public void OnCollisionEnter(Collision col)
	{
		if (isDead || isAttached)	// Can only attach once per lifetime..
			return;

		rigidbody.useGravity = true;	// all arrows use gravity now

		ContactPoint contact = col.contacts[0];	// We ignore further collisions. We take full control over how the aroow hit the wall
		// Angle between the surface normal and the reversed velocity. A head-on hit gives 0, and
		// only hits at 120 degrees or more are rejected.
		float lastVelocityAngle = Vector3.Angle(contact.normal, rigidbody.velocity * -1);

		// Connect with a joint
		if ((contact.thisCollider == headCollider) && (lastVelocityAngle < 120f) && contact.otherCollider.CompareTag("Minotaur") && col.rigidbody) {
		
			joint = (ConfigurableJoint) gameObject.AddComponent(typeof(ConfigurableJoint));	// Create a new joint
			joint.connectedBody = col.rigidbody;											// Hook joint to the other rigidbody
			// Anchor is stored in the dart's local space, matching configuredInWorldSpace = false.
			joint.anchor = transform.InverseTransformPoint(col.contacts[0].point);			// Use the exact impact point as the anchor for the joint
			joint.configuredInWorldSpace = false;											// We don't wanna go over world yet, if possible
			

			/* --- Define a soft-joint resistance ---
			 * Lock all forces...
			 */
			joint.xMotion = ConfigurableJointMotion.Locked;
			joint.yMotion = ConfigurableJointMotion.Locked;
			joint.zMotion = ConfigurableJointMotion.Locked;
			joint.angularXMotion = ConfigurableJointMotion.Limited;	// But allow some bounciness
			joint.angularYMotion = ConfigurableJointMotion.Limited;
			joint.angularZMotion = ConfigurableJointMotion.Limited;

			// Arbitrary, considering some limits
			SoftJointLimit lowX = joint.lowAngularXLimit;
			// Each angular axis may swing 5 degrees, lightly damped.
			lowX.limit = 5;
			lowX.damper = 0.1f;
			joint.lowAngularXLimit = lowX;

			SoftJointLimit highX = joint.highAngularXLimit;
			highX.limit = 5;
			highX.damper = 0.1f;
			joint.highAngularXLimit = highX;

			SoftJointLimit limitY = joint.angularYLimit;
			limitY.limit = 5;
			limitY.damper = 0.1f;
			joint.angularYLimit = limitY;

			SoftJointLimit limitZ = joint.angularZLimit;
			limitZ.limit = 5;
			limitZ.damper = 0.1f;
			joint.angularZLimit = limitZ;
												
			joint.connectedBody = col.rigidbody;
			
			// Until this coroutine sets breakForce, the new joint keeps Unity's default infinite
			// break force, so the impact itself can't tear it off.
			StartCoroutine(SetBreakForce());


			// Play impact sfx
			mimicPiece = (MimicPiece) col.rigidbody.GetComponent(typeof(MimicPiece));
			GameSounds.instance.DartHit(this);	

			// Tell the log && some achievements

			DataRecord record = RecordKeeper.instance.AddTo("Arrows Connected");
			if (record.GetGlobal() > 100)
				EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(79));

			// Set only after the joint is fully built, so any later collision returns early.
			isAttached = true;
			Minotaur.instance.muscles.DartConnect(this);

		}
		else
			StartCoroutine(Kill());	// If arrow is hitting something else..
	}

	public IEnumerator SetBreakForce()
	{
		yield return new WaitForSeconds(0.45f);
		joint.breakForce = breakForce;

		yield return null;
	}

	/// <summary>
	/// Unity sends this when the joint's break force is exceeded.
	/// </summary>
	public void OnJointBreak()	// Only called if the arrow was connected, so we tell the log
	{
		DataRecord record = RecordKeeper.instance.AddTo("Arrows Disconnected");
		if (record.GetGlobal() >= 100)
			EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(80));

		GameSounds.instance.DartBreak(this);
		Minotaur.instance.muscles.DartDisconnect(this);

		StartCoroutine(Kill());
	}

	public IEnumerator Kill()
	{
		// Marked dead at once so collisions during the one-second delay are ignored.
		isDead = true;
		yield return new WaitForSeconds(1);

		Destroy(gameObject);
		yield return null;
	}

	public void OnDrawGizmos()
	{
		// GetComponent returns the first joint, which is the required one, and may not be the
		// joint added on impact.
		ConfigurableJoint joint = (ConfigurableJoint) transform.GetComponent(typeof(ConfigurableJoint));
		if (joint)
		{
			Gizmos.color = Color.white;

			Gizmos.DrawWireSphere(transform.TransformPoint(joint.anchor), 0.1f);
		}
	}
}
