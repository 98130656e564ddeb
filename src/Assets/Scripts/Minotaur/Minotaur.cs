/*
 * Wires the physical character to its animated copy. Awake finds the object tagged "Minotaur
 * Animation" and hands its CenterRoot to the pin's RigidbodyMimicRotation and to the muscles'
 * MimicPose, then registers itself as the static instance. It also swaps the feet between the
 * normal and sliding physic materials, and in debug mode pressing M sends its moves to ListMoves.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Minotaur/Minotaur Main")]
public class Minotaur : MonoBehaviour {
	public float alive = 1.0f;
	public float dead = 0.0f;
	public bool killInput = false;
	public AudioSource audioHead;
	public MinotaurControls controls;
	public MinotaurGrip grip;
	public ConfigurableJoint pin;
	public MinotaurMuscles muscles;
	public MinotaurMoves moves;
	public PhysicMaterial feetMaterialNormal;
	public PhysicMaterial feetMaterialSlide;
	public Collider[] feet;
	[HideInInspector] public Animation animationTarget;
	[HideInInspector] public Transform animationTransform;
	public static Minotaur instance;
	/// <summary>
	/// Assignments happen in Awake so that MimicPose.Start, which searches under otherRoot, finds
	/// it already set.
	/// </summary>
	public void Awake() {
		animationTarget = GameObject.FindWithTag("Minotaur Animation").animation;
		animationTransform = animationTarget.transform.Find("CenterRoot");
		RigidbodyMimicRotation r = (RigidbodyMimicRotation)pin.GetComponent(typeof(RigidbodyMimicRotation));
		r.target = animationTransform;
		muscles.pose.otherRoot = animationTransform;
		instance = this;
	}
	public void Start() {
		SetFeetNormal();
	}
	public Component[] GetMoves() {
		return GetComponents(typeof(BaseMove));
	}
	public void SetFeetNormal() {
		foreach(Collider foot in feet) {
			foot.material = feetMaterialNormal;
		}
	}
	public void SetFeetSlide() {
		foreach(Collider foot in feet) {
			foot.material = feetMaterialSlide;
		}
	}
	public void Update() {
		if(Global.instance.debug && Input.GetKeyDown("m")) {
			ListMoves lister = (ListMoves)FindObjectOfType(typeof(ListMoves));
			lister.AddAll(this);
		}
	}
}
