/*
 * Plays background music on one AudioSource kept across scene loads, with the first instance kept
 * as the singleton. Start plays song[0] only when the loaded scene index equals Levels.Title.
 * PlayMenuMusic switches to song[1] after six seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MusicManager : MonoBehaviour {
		
	public static MusicManager instance;
	public AudioSource audioC;
	
	private AudioClip currentSong;
	
	public AudioClip[] song;
	
	public void Awake(){
		if(instance){
			Destroy(gameObject); // Enforce Singleton
		} else {
			instance = this;
			DontDestroyOnLoad(this);
		}
	}
	
	public void Start () {
		audioC = GetComponent(typeof(AudioSource)) as AudioSource;
		if(Application.loadedLevel == (int)Levels.Title){
			PlaySong(song[0]);
		}
	}
	
	public void PlaySong(AudioClip songToPlay){
		audioC.clip = songToPlay;
		audioC.Play();
		currentSong = songToPlay;
	}
	
	public IEnumerator StopSong(){
		float tempVol = audioC.volume;
		float fadeOut = 1.0f;
		float speed = 0.75f;
		
		// Volume falls linearly to zero over 0.75 s, reaching half at 0.375 s. After Stop, the
		// original volume is restored for the next song.
		while(fadeOut > 0){
			audioC.volume = tempVol * fadeOut;
			yield return null;
			fadeOut -= Time.deltaTime / speed;
		}
		
		audioC.Stop();
		audioC.volume = tempVol;
	}
	
	public IEnumerator PlayMenuMusic(){
		yield return new WaitForSeconds(6.0f);
		PlaySong(song[1]);
	}
}//end MusicManager
