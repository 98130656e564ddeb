// Stand-in for Unity's physics (UnityEngine): Rigidbody keeps velocity (forces change it) and moves its transform each
// fixed step, with no gravity and no collisions; colliders, materials, Collision/ContactPoint hold values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public Vector3 centerOfMass;
		Vector3 force;          // Force/Acceleration parts, applied at the next fixed step (as velocity change per second)

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			float invMass = mass > 0f ? 1f / mass : 0f;
			switch (mode)
			{
				case ForceMode.Force: this.force += force * invMass; break;
				case ForceMode.Acceleration: this.force += force; break;
				case ForceMode.Impulse: velocity += force * invMass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.rotation * force, mode); }

		// One physics step: pending forces, then the transform moves by velocity.
		protected internal override void EngineFixedStep(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			if (isKinematic) return;
			velocity += f * dt;
			if (velocity != Vector3.zero) transform.position += velocity * dt;
		}
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;
		public PhysicMaterial() { name = ""; }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;
		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

		// The Rigidbody on this GameObject or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}

		protected virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.one; }

		public Bounds bounds
		{
			get
			{
				Vector3 c, s;
				LocalBox(out c, out s);
				return Renderer.WorldBounds(transform, c, s);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		protected override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		protected override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = Vector3.one * (radius * 2f); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;       // 0 x, 1 y, 2 z
		protected override void LocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			float d = radius * 2f, l = Mathf.Max(height, d);
			s = new Vector3(direction == 0 ? l : d, direction == 1 ? l : d, direction == 2 ? l : d);
		}
	}

	public struct ContactPoint
	{
		internal Vector3 m_Point, m_Normal;
		internal Collider m_This, m_Other;
		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_This; } }
		public Collider otherCollider { get { return m_Other; } }
	}

	// What one side of a contact is told: everything here describes the OTHER side.
	public class Collision
	{
		internal Vector3 m_RelativeVelocity;
		internal Rigidbody m_Rigidbody;
		internal Collider m_Collider;
		internal GameObject m_GameObject;
		internal ContactPoint[] m_Contacts = new ContactPoint[0];

		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public Rigidbody rigidbody { get { return m_Rigidbody; } }
		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
	}

	public sealed class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();

		// The nearest of the live, enabled, non-trigger colliders on the mask's layers, by their world bounds.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				float d;
				Vector3 normal;
				// A collider is hit at the faces of its world bounding box, not at its real shape,
				// unlike Unity. For example, a ray along +x with y = 0.4 toward a SphereCollider
				// of radius 0.5 at the origin hits here at x = -0.5 with normal (-1, 0, 0). Unity
				// would report x = -0.3 with normal (-0.6, 0.8, 0) on the sphere.
				if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || !Enter(c.bounds, ray, out d, out normal)
					|| d > distance || hitInfo.collider != null && d >= hitInfo.distance) continue;
				hitInfo.point = ray.GetPoint(d);
				hitInfo.normal = normal;
				hitInfo.distance = d;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		// Where the ray enters the box (slab test) and the normal of the face it enters by; false when it
		// misses or starts inside.
		static bool Enter(Bounds b, Ray ray, out float near, out Vector3 normal)
		{
			Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward };
			near = 0f;
			normal = Vector3.zero;
			float far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = Vector3.Dot(ray.origin, axes[i]), d = Vector3.Dot(ray.direction, axes[i]);
				float lo = Vector3.Dot(b.min, axes[i]), hi = Vector3.Dot(b.max, axes[i]);
				if (Mathf.Abs(d) < 1e-6f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d, sign = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1f; }
				if (t1 > near) { near = t1; normal = axes[i] * sign; }
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			return normal != Vector3.zero;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			ignored.RemoveAll(p => (p.Key == collider1 && p.Value == collider2) || (p.Key == collider2 && p.Value == collider1));
			if (ignore) ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
		}

		internal static bool IsIgnored(Collider a, Collider b)
		{
			foreach (KeyValuePair<Collider, Collider> p in ignored)
				if ((p.Key == a && p.Value == b) || (p.Key == b && p.Value == a)) return true;
			return false;
		}

		internal static void ResetAll()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			ignored.Clear();
		}
	}
}
