/*
 * Plays two music tracks together and mixes them by the minotaur's rage. Start starts both at zero
 * volume, waits two frames, then reads the RageManager and Minotaur instances, listens on
 * Messenger's "game" channel and sets running so Update begins mixing. Update sets each track's
 * volume from rage and its pitch from minotaur.alive, and silences both while music is muted.
 * _DayComplete stops the mixing, fades both tracks out and plays a good or bad completion clip.
 */
using UnityEngine;
using System.Collections;

public class GameMusic : MonoBehaviour
{
	public AudioSource peaceful;
	public AudioSource rageful;
	
	public float volume = 0.7f;
	
	public AudioClip levelCompleteGood, levelCompleteBad;
	
	RageManager rage;
	Minotaur minotaur;
	
	public IEnumerator Start()
	{
		peaceful.Play();
		rageful.Play();
		
		peaceful.volume = 0;
		rageful.volume = 0;
		
		// Two frames pass before the singletons are read; until then rage and minotaur are null
		// and running stays false, so Update never touches them.
		yield return null;
		yield return null;
	
		rage = RageManager.instance;
		minotaur = Minotaur.instance;
		
		Messenger.instance.Listen( "game", this );
		
		running = true;
	}
	
	public IEnumerator _DayComplete ()
	{
		running = false;
		
		this.StartCoroutine(FadeOut());
		
		yield return new WaitForSeconds(0.5f);
		
		// The comparison is strict: alive of exactly 0.1 picks levelCompleteBad.
		var clip = minotaur.alive > 0.1f ? levelCompleteGood : levelCompleteBad;
		
		audio.PlayOneShot( clip, volume );
	}
	
	public IEnumerator FadeOut()
	{
		float startPeaceful = peaceful.volume;
		float startRageful = rageful.volume;
		float progress = 1;
		
		while( progress > 0 )
		{
			peaceful.volume = startPeaceful * progress;
			rageful.volume = startRageful * progress;
			
			yield return null;
			
			// Progress falls by deltaTime/0.75 per frame, so the fade takes about 0.75 seconds,
			// roughly 45 frames at 60 fps.
			progress -= Time.deltaTime / 0.75f;
		}
		
		peaceful.Stop();
		rageful.Stop();
	}
	
	bool running = false;
	float oldRage = 0;

	public void Update ()
	{
		if( Global.instance.muteMusic )
		{
			peaceful.volume = 0;
			rageful.volume = 0;
			
			return;
		}
		
		if( !running )
		return;
	
		peaceful.volume = (Helpers.PercentInRange(rage.minotaurRage, 0.6f, 0.2f) * volume);
		rageful.volume = (Helpers.PercentInRange(rage.minotaurRage, 0.5f, 0.65f) * volume);
		
		// oldRage holds last frame's rage, so the rageful track restarts only on the frame rage
		// first rises past 0.5.
		if( oldRage < 0.5f && rage.minotaurRage > 0.5f ) rageful.time = 0;
		oldRage = rage.minotaurRage;
		
		peaceful.pitch = Mathf.Lerp( 0.8f, 1.0f, Helpers.PercentInRange(minotaur.alive, 0, 0.5f) );
		rageful.pitch = Mathf.Lerp( 0.5f, 1.0f, Helpers.PercentInRange(minotaur.alive, 0, 0.3f) );
	}
}
