using UnityEngine;
using System.Collections;

/// <summary>
/// For LevelUpgrade, used to play a single music track on load
/// </summary>
[System.Serializable]
public class UpgradeMusicPlayer : MonoBehaviour
{

    public AudioClip song;
    /// <summary>
    /// Delay is in seconds.
    /// </summary>
    public float delay = 3.0f;

	public void Start () {
        StartCoroutine(PlayUpgradeMusic());
	}

    //coroutine to play delayed audio
    public IEnumerator PlayUpgradeMusic()
    {
        yield return new WaitForSeconds(delay);
        // PlayOneShot leaves the audio source's own clip untouched.
        audio.PlayOneShot(song);
    }
}
