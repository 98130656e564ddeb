/*
 * Plays named sound events. Awake maps each SoundEvent by name. Every Play overload starts
 * PlayInternal, which checks mute, the lookup, the event's own limits and a global cap. It then
 * plays one random clip and waits the clip's length before releasing both counters.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Sounds/Sound Player")]
public class SoundPlayer : MonoBehaviour {
	public AudioSource defaultAudioSource;
	public float defaultVolume = 1.0f;
	public int maxSoundsPlaying = 20;
	int numberPlaying = 0;
	public SoundEvent[] sounds;
	Hashtable lookup = new Hashtable();
	public void Awake() {
		foreach(SoundEvent s in sounds) {
			lookup[s.name] = s;
		}
	}
	public void Play(string name) {
		// Without a default source, this falls back to the object's own audio source.
		StartCoroutine(PlayInternal(name, !defaultAudioSource ? audio : defaultAudioSource, Vector3.zero, defaultVolume));
	}
	public void Play(string name, float volume) {
		StartCoroutine(PlayInternal(name, !defaultAudioSource ? audio : defaultAudioSource, Vector3.zero, volume));
	}
	public void Play(string name, AudioSource source) {
		StartCoroutine(PlayInternal(name, source, Vector3.zero, defaultVolume));
	}
	public void Play(string name, AudioSource source, float volume) {
		StartCoroutine(PlayInternal(name, source, Vector3.zero, volume));
	}
	public void Play(string name, Vector3 position) {
		// Positional overloads pass no source, so the clip plays at the given point through
		// PlayClipAtPoint.
		StartCoroutine(PlayInternal(name, null, position, defaultVolume));
	}
	public void Play(string name, Vector3 position, float volume) {
		StartCoroutine(PlayInternal(name, null, position, volume));
	}
	IEnumerator PlayInternal(string name, AudioSource source, Vector3 position, float volume) {
		if(Global.instance.muteSound) yield break;
		SoundEvent sound = (SoundEvent)lookup[name];
		if(sound == null) {
			Debug.LogWarning("Sound Player tried to play an unknown event: " + name, this);
			yield break;
		}
		if(!sound.CanBePlayed()) yield break;
		if(numberPlaying >= maxSoundsPlaying) yield break;
		// GetClip must run before BeginPlay, which reads the chosen clip's length.
		AudioClip clip = sound.GetClip();
		if(clip == null) yield break;
		sound.BeginPlay();
		numberPlaying += 1;
		if(source) source.PlayOneShot(clip, volume);
		else AudioSource.PlayClipAtPoint(clip, position, volume);
		// Waiting the clip's length keeps the sound counted against both the event limit and
		// maxSoundsPlaying until it should have finished.
		yield return new WaitForSeconds(clip.length);
		sound.EndPlay();
		numberPlaying -= 1;
	}
}
