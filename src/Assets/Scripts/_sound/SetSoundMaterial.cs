using UnityEngine;

/// <summary>
/// Set sound material. Used by the player when it collides to determine which 
/// sound effect to play.
/// </summary>
[AddComponentMenu ("Sounds/Set Sound Material")]
[System.Serializable]
public class SetSoundMaterial : MonoBehaviour {
	
	/// <summary>
	/// The name of this value forms the break clip ID, e.g. "Break Wood". None plays no break
	/// sound.
	/// </summary>
	public SoundMaterial type;
}
