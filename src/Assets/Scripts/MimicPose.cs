/*
 * At Start, adds a MimicPiece to every child that has a ConfigurableJoint. Each piece targets the
 * transform under otherRoot found by Helpers.GetFullName. SetStrength clamps the strength at zero
 * and passes it to every piece.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Game Physics/Physically Mimic Pose")]
public class MimicPose : MonoBehaviour {
	public Transform otherRoot;
	public MimicPiece[] pieces;
	public float strength = 1.0f;
	public void Start() {
		Component[] bones = GetComponentsInChildren(typeof(ConfigurableJoint));
		pieces = new MimicPiece[bones.Length];
		int length = 0;
		foreach(ConfigurableJoint bone in bones) {
			MimicPiece piece = (MimicPiece)bone.gameObject.AddComponent(typeof(MimicPiece));
			// otherRoot must already be set; Minotaur assigns it in Awake, which runs before this
			// Start.
			piece.target = otherRoot.Find(Helpers.GetFullName(piece, transform));
			pieces[length++] = piece;
		}
	}
	public void SetStrength(float strength) {
		if(strength < 0.0f) strength = 0.0f;
		this.strength = strength;
		foreach(MimicPiece piece in pieces) {
			piece.SetStrength(strength);
		}
	}
}
