/*
 * Five login states; Loading is value 0, the enum's default value.
 */
using UnityEngine;

[System.Serializable]
public enum LoginStates{
	Loading,
	Login,
	NewAccount,
	RecoverPassword,
	NagGuest,
}
