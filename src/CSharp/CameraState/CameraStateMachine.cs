/*
 * Keeps a table of states by name and a list of active states, and each LateUpdate hands its
 * camera to the highest-priority active state. States register and unregister themselves by name.
 * StartState and StopState add a registered state to the active list or take it out, and every
 * change recomputes the current state. Unknown names, duplicate registrations and redundant start
 * or stop calls are logged as warnings and otherwise ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraStateMachine : MonoBehaviour
{
	private Camera cameraC;

	/// <summary>
	/// Maps a state name to its CameraStateBase. A missing key reads as null, which every check
	/// here treats as not registered.
	/// </summary>
	private Hashtable states;

	/// <summary>
	/// Active states in start order; this order breaks priority ties.
	/// </summary>
	private ArrayList activeStates;

	private CameraStateBase currentState;

	public CameraStateMachine()
	{
		states = new Hashtable();
		activeStates = new ArrayList();
		currentState = null;
	}

	public virtual void RegisterState(string stateName, CameraStateBase stateObject)
	{
		if (RuntimeServices.ToBool(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " is already registered. RegisterState ignored."));
			return;
		}
		states.Add(stateName, stateObject);
	}

	public virtual void UpdateState(string stateName, CameraStateBase stateObject)
	{
		if (!RuntimeServices.ToBool(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " is not registered. UpdateState ignored."));
		}
		else
		{
			states[stateName] = stateObject;
		}
	}

	public virtual void UnregisterState(string stateName)
	{
		if (!RuntimeServices.ToBool(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " is not registered. UnregisterState ignored."));
		}
		else
		{
			// An active state that is being unregistered is first dropped from the active list, so
			// the current state is recomputed without it.
			if (activeStates.Contains(states[stateName]))
			{
				activeStates.Remove(states[stateName]);
				RefreshCurrentState();
			}
			states.Remove(stateName);
		}
	}

	public virtual bool IsStateRegistered(string stateName)
	{
		bool flag;
		if (!RuntimeServices.ToBool(states[stateName]))
		{
			flag = false;
		}
		else
		{
			flag = true;
		}
		return flag;
	}

	public virtual void StartState(string stateName)
	{
		if (!RuntimeServices.ToBool(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " does not exist. StartState ignored."));
			return;
		}
		if (activeStates.Contains(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " already active. StartState ignored."));
			return;
		}
		activeStates.Add(states[stateName]);
		RefreshCurrentState();
	}

	public virtual void StopState(string stateName)
	{
		if (!RuntimeServices.ToBool(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " does not exist. StopState ignored."));
			return;
		}
		if (!activeStates.Contains(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " not active. StopState ignored."));
			return;
		}
		activeStates.Remove(states[stateName]);
		RefreshCurrentState();
	}

	public virtual bool IsStateActive(string stateName)
	{
		if (!RuntimeServices.ToBool(states[stateName]))
		{
			Debug.LogWarning(RuntimeServices.op_Addition(stateName, " does not exist. IsActiveState is false."));
			return false;
		}
		bool flag;
		if (!activeStates.Contains(states[stateName]))
		{
			flag = false;
		}
		else
		{
			flag = true;
		}
		return flag;
	}

	public virtual void Awake()
	{
		// Cached from the same GameObject; stays null if that object has no Camera.
		cameraC = camera;
	}

	public virtual void LateUpdate()
	{
		if (currentState)
		{
			currentState.UpdateCamera(cameraC);
		}
	}

	/// <summary>
	/// Picks the active state with the highest statePriority. The strict comparison keeps the
	/// earliest-started state on a tie: priorities 1, 3, 3 in start order select the first
	/// priority-3 state. With no active states, current becomes null and LateUpdate does nothing.
	/// </summary>
	private void RefreshCurrentState()
	{
		currentState = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(activeStates);
		while (enumerator.MoveNext())
		{
			CameraStateBase cameraStateBase = (CameraStateBase)RuntimeServices.Coerce(enumerator.Current, typeof(CameraStateBase));
			if (currentState == null || cameraStateBase.statePriority > currentState.statePriority)
			{
				currentState = cameraStateBase;
				UnityRuntimeServices.Update(enumerator, cameraStateBase);
			}
		}
	}
}
