/*
 * A scene component with an empty Update and no state.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class SceneGameOver : MonoBehaviour
{
	public void Update()
	{
	}
}
