/*
 * Choice among the Update, LateUpdate and FixedUpdate callbacks, Update being default.
 */
using UnityEngine;

[System.Serializable]
public enum EnumOrbiterUpdate{
	Update,
	LateUpdate,
	FixedUpdate
}
