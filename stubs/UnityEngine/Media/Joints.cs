// Stand-in for Unity's joints (UnityEngine): Joint and ConfigurableJoint settings kept as values; nothing is simulated
// (a joint breaks only through Host.BreakJoint).
using System;

namespace UnityEngine
{
	public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

	[Serializable]
	public struct JointDrive
	{
		public float positionSpring;
		public float positionDamper;
	}

	[Serializable]
	public struct SoftJointLimit
	{
		public float limit;
		public float spring;
		public float damper;
		public float bounciness;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis = Vector3.right;
		public float breakForce = float.PositiveInfinity;
	}

	public class ConfigurableJoint : Joint
	{
		public bool configuredInWorldSpace;
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free, yMotion = ConfigurableJointMotion.Free, zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free, angularYMotion = ConfigurableJointMotion.Free, angularZMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit lowAngularXLimit, highAngularXLimit, angularYLimit, angularZLimit;
		public JointDrive angularXDrive, angularYZDrive, slerpDrive;
		public Quaternion targetRotation = Quaternion.identity;
	}
}
