/*
 * Base component for a camera state. On Start it registers itself under stateName with every
 * CameraStateMachine in the scene, then runs the OnStart hook, and OnDisable unregisters it.
 * Subclasses override UpdateCamera, which a machine calls each LateUpdate while this state is its
 * current one.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraStateBase : MonoBehaviour
{
	public string stateName;

	/// <summary>
	/// When several states are active, the higher value wins.
	/// </summary>
	public int statePriority;

	public CameraStateBase()
	{
		stateName = string.Empty;
		statePriority = 0;
	}

	public virtual void Start()
	{
		UnityEngine.Object[] stateMachines = UnityEngine.Object.FindObjectsOfType(typeof(CameraStateMachine));
		int length = checked(stateMachines.Length);
		for (int i = 0; i < length; i = checked(i + 1))
		{
			((CameraStateMachine)stateMachines[i]).RegisterState(stateName, this);
		}
		OnStart();
	}

	public virtual void OnStart()
	{
	}

	public virtual void OnDisable()
	{
		UnityEngine.Object[] stateMachines = UnityEngine.Object.FindObjectsOfType(typeof(CameraStateMachine));
		int length = checked(stateMachines.Length);
		for (int i = 0; i < length; i = checked(i + 1))
		{
			((CameraStateMachine)stateMachines[i]).UnregisterState(stateName);
		}
	}

	public virtual void UpdateCamera(Camera camera)
	{
	}
}
