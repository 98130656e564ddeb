// Stand-in host API, media/physics part (not Unity API): contacts the physics engine would report (collision, trigger,
// joint break) delivered on request, and the reset of the media statics.
using System;

namespace UnityEngine
{
	public static partial class Host
	{
		// OnCollisionEnter to both sides (and to each side's Rigidbody GameObject when it is another one); each is told
		// about the other side. Nothing happens when the pair could not touch in Unity (collider disabled or a trigger,
		// detectCollisions off, Physics.IgnoreCollision).
		public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity)
		{
			if (a == null || b == null) return;
			Collider ca = ColliderOf(a), cb = ColliderOf(b);
			// No Rigidbody is required here, unlike Unity, which reports OnCollisionEnter only
			// when at least one side has a non-kinematic Rigidbody.
			if (!CanTouch(a, ca, b, cb) || (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger)) return;
			Collision forA = Describe(a, ca, b, cb, relativeVelocity);
			Collision forB = Describe(b, cb, a, ca, -relativeVelocity);
			Deliver(a, ca, "OnCollisionEnter", forA);
			Deliver(b, cb, "OnCollisionEnter", forB);
		}

		// OnTriggerEnter(other's Collider) on the trigger's side, and OnTriggerEnter(trigger's Collider) on the other's, as Unity.
		public static void Trigger(GameObject trigger, GameObject other)
		{
			if (trigger == null || other == null) return;
			Collider ct = ColliderOf(trigger), co = ColliderOf(other);
			if (ct == null || co == null) { Debug.LogWarning("Host.Trigger: both objects need a Collider"); return; }
			// Neither a Rigidbody nor isTrigger on either Collider is checked here, unlike Unity,
			// which needs a Rigidbody on one side and a trigger Collider.
			if (!CanTouch(trigger, ct, other, co)) return;
			Deliver(trigger, ct, "OnTriggerEnter", co);
			Deliver(other, co, "OnTriggerEnter", ct);
		}

		// OnJointBreak(force) to the joint's GameObject, then the joint is destroyed.
		public static void BreakJoint(Joint joint, float force)
		{
			if (joint == null) return;
			joint.gameObject.SendMessage("OnJointBreak", force, SendMessageOptions.DontRequireReceiver);
			Object.Destroy(joint);
		}

		static Collider ColliderOf(GameObject go)
		{
			Collider c = go.GetComponent(typeof(Collider)) as Collider;
			return c != null ? c : go.GetComponentInChildren(typeof(Collider)) as Collider;
		}

		static Rigidbody BodyOf(GameObject go, Collider c)
		{
			if (c != null) return c.attachedRigidbody;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				Rigidbody r = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
				if (r != null) return r;
			}
			return null;
		}

		static bool CanTouch(GameObject a, Collider ca, GameObject b, Collider cb)
		{
			if ((ca != null && !ca.enabled) || (cb != null && !cb.enabled)) return false;
			Rigidbody ra = BodyOf(a, ca), rb = BodyOf(b, cb);
			if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) return false;
			return !(ca != null && cb != null && Physics.IsIgnored(ca, cb));
		}

		// What self is told about other: one contact on other's box nearest to self, its normal pointing at self.
		static Collision Describe(GameObject self, Collider selfCollider, GameObject other, Collider otherCollider, Vector3 relativeVelocity)
		{
			Vector3 selfPos = selfCollider != null ? selfCollider.bounds.center : self.transform.position;
			Vector3 otherPos = otherCollider != null ? otherCollider.bounds.center : other.transform.position;
			Vector3 point = otherCollider != null ? otherCollider.ClosestPointOnBounds(selfPos) : (selfPos + otherPos) * 0.5f;
			Vector3 normal = (selfPos - point).normalized;
			if (normal == Vector3.zero) normal = (selfPos - otherPos).normalized;
			if (normal == Vector3.zero) normal = (-relativeVelocity).normalized;
			if (normal == Vector3.zero) normal = Vector3.up;
			ContactPoint contact = new ContactPoint { m_Point = point, m_Normal = normal, m_This = selfCollider, m_Other = otherCollider };
			Collision c = new Collision();
			c.m_RelativeVelocity = relativeVelocity;
			c.m_GameObject = otherCollider != null ? otherCollider.gameObject : other;
			c.m_Collider = otherCollider;
			c.m_Rigidbody = BodyOf(other, otherCollider);
			c.m_Contacts = new ContactPoint[] { contact };
			return c;
		}

		static void Deliver(GameObject go, Collider c, string message, object arg)
		{
			if (c != null) go = c.gameObject;
			if (go == null) return;
			Rigidbody body = BodyOf(go, c);
			GameObject bodyObject = body != null ? body.gameObject : null;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (bodyObject != null && bodyObject != go)
				bodyObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static partial void ResetMedia()
		{
			RenderTexture.ResetAll();
			Shader.globals.Clear();
			RenderSettings.ResetAll();
			Gizmos.ResetAll();
			Physics.ResetAll();
		}
	}
}
