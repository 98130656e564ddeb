/*
 * Three upgrade states: Available, Unavailable and Purchased; Available is value 0.
 */
using UnityEngine;

[System.Serializable]
public enum UpgradeStatus{
	Available,
	Unavailable,
	Purchased
}
