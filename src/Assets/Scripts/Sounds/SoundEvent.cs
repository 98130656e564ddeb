/*
 * Settings and throttle state for one named sound: it picks a random clip, caps simultaneous plays
 * and holds a cool-down after each start.
 */
using UnityEngine;

[System.Serializable]
public class SoundEvent {
	public string name;
	public int simultaneousLimit = 1;
	int numberPlaying = 0;
	public float minimumOverlap = 0.0f;
	float nextAllowedPlay = 0.0f;
	public AudioClip[] clips;
	AudioClip currentClip;
	public bool CanBePlayed() {
		// && binds tighter than ||, so a limit of 0 allows play regardless of the cool-down;
		// otherwise both the count and the cool-down must pass.
		if(simultaneousLimit == 0 || numberPlaying < simultaneousLimit && Time.time > nextAllowedPlay)
			return true;
		else
			return false;
	}
	public AudioClip GetClip() {
		if(clips.Length == 0) return null;
		return currentClip = clips[Random.Range(0, clips.Length)];
	}
	public void BeginPlay() {
		numberPlaying += 1;
		// The cool-down is a fraction of the chosen clip's length: a 2 s clip with minimumOverlap
		// 0.5 blocks replays for 1 s.
		nextAllowedPlay = Time.time + (currentClip.length * minimumOverlap);
	}
	public void EndPlay() {
		numberPlaying -= 1;
		currentClip = null;
	}
}
