/*
 * GameSounds plays "Break " plus the name; None plays no break sound.
 */
using UnityEngine;

[System.Serializable]
public enum SoundMaterial{
	Wood,
	Glass,
  China,
	Stone,
	None
}
