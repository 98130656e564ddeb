/*
 * Plays randomly chosen menu clips through one AudioSource on an object kept across scene loads.
 * Awake keeps the first instance and destroys the GameObject of any later one. Start fetches the
 * AudioSource, so the play methods depend on Start having run.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuSoundManager : MonoBehaviour{
		
	public static MenuSoundManager instance;
	public AudioSource audioC;
	
	private int titleButtonGate = 0;
		
	public AudioClip[] titleButton;
	public AudioClip[] titleButton2;
	public AudioClip[] buyUpgrade;
	public AudioClip[] choirAhh;
	
	public void Awake(){
		if(instance){
			Destroy(this.gameObject); // Enforce Singleton
		}else{
			instance = this;
			DontDestroyOnLoad(this);		
		}		
	}
	
	public void Start () {
		audioC = GetComponent(typeof(AudioSource)) as AudioSource;
	}
	
	public IEnumerator TitleButtonSound(){
	  // The gate skips new title sounds until the current clip ends; a 1.2 s clip ignores calls
	  // for 1.2 s.
	  if(titleButtonGate < 1){
		  AudioClip clip = titleButton[Random.Range(0, titleButton.Length)];
		  audioC.PlayOneShot(clip);
		  titleButtonGate += 1;
		  yield return new WaitForSeconds(clip.length);
		  titleButtonGate -= 1;
	  }
	}//end TitleButtonSound
	
	public void TitleButton2(){
		audioC.PlayOneShot(titleButton2[Random.Range(0, titleButton2.Length)]);
	}
	
	public void BuyUpgrade(){
		audioC.PlayOneShot(buyUpgrade[Random.Range(0, buyUpgrade.Length)]);
	}
	
	public void ChoirAhh(){
		audioC.PlayOneShot(choirAhh[Random.Range(0, choirAhh.Length)]);
	}
}
