/*
 * Turns game events into sound effects, all played through one SoundPlayer. Awake publishes the
 * component as a static instance. Start registers it with Messenger for the minotaur, item and
 * customer channels, and the underscore-prefixed methods take those message types. FootStep, the
 * Dart methods and Impact are plain public calls. A minotaur spawn sets the minotaur's head audio
 * source as the player's defaultAudioSource. The coroutine handlers space their cues out with
 * WaitForSeconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Game sound.
/// 
/// To add additional sounds, be sure to add them
/// to the sounds in the inspector. Follow the pattern
/// of those assigned. Then in the method below, assign the
/// sound ID in the SoundPlayer.Play function.
/// </summary>
[AddComponentMenu ("Sounds/Game Sound Manager")]
[System.Serializable]
public class GameSounds : MonoBehaviour {

	public SoundPlayer player;

	public static GameSounds instance;

	public void Awake(){
		// Any GameSounds that wakes later replaces this reference; unlike MenuSoundManager and
		// MusicManager, no duplicate is destroyed.
		instance = this;
	}

	public void Start () {
		Messenger.instance.Listen ("minotaur", this);
		Messenger.instance.Listen ("item", this);
		Messenger.instance.Listen ("customer", this);
	}

	public void _MinotaurSpawned(MessageMinotaurSpawned msg){
		player.defaultAudioSource = msg.minotaur.audioHead;
	}

	public void FootStep(){
		player.Play ("Footstep");
	}

	public void _ItemPickup(MessageItemPickup msg){
		player.Play ("Pickup");
	}

	/// <summary>
	/// Plays Delivered, then Order Ding half a second later.
	/// </summary>
	public IEnumerator _ItemDelivered(MessageItemDelivered msg){
		player.Play ("Delivered");
		yield return new WaitForSeconds( .5f );
		player.Play ("Order Ding");
	}

	public void DartFired(Dart dart){
		// Passing dart.audio plays the sound on the dart's own source rather than the default one.
		player.Play ("DartFired", dart.audio);
	}

	public void DartHit(Dart dart){
		player.Play ("DartHit", dart.audio);
	}

    public void DartBreak(Dart dart)
    {
        player.Play("Dart Break", dart.audio);
    }

	/// <summary>
	/// Hooks and kick grunt, then swipe. Seismic stomp is silent for 0.6 s, then plays Boom and
	/// Stomp together. A name not listed plays nothing.
	/// </summary>
	public IEnumerator _MoveTriggered(MessageMoveTriggered msg){
		var name = msg.name;
		
		if (name == "MoveLeftHook"){
			player.Play ("Grunt");
			yield return new WaitForSeconds(.9f);
			player.Play ("Swipe Medium");
		}
		else if (name == "MoveRightHook"){
			player.Play ("Grunt");
			yield return new WaitForSeconds(.9f);
			player.Play ("Swipe Medium");
		}
		else if (name == "MoveKick"){
			player.Play ("Grunt");
			yield return new WaitForSeconds(.5f);
			player.Play ("Swipe Medium");
		}
		else if (name == "MoveSeismicStomp"){
			yield return new WaitForSeconds(.6f);
			player.Play ("Boom");
			player.Play ("Stomp");
		}
		else if (name == "MoveTipOver"){
			player.Play ("Scream");
			yield return new WaitForSeconds(.9f);
			player.Play ("Swipe Medium");
		}
		else if (name == "MoveTopSmash"){
			player.Play ("Scream");
			yield return new WaitForSeconds(.9f);
			player.Play ("Swipe Medium");
		}
		else if (name == "MoveWhirlwind"){
			// Whirlwind timeline from the start: Scream and Rage at 0, Medium at 0.7 s, Medium at
			// 1.0 s, Medium plus Small at 1.3 s, Medium at 1.4 s, Small at 1.5 s, and the final
			// wait ends at 1.6 s.
			player.Play ("Scream");
			player.Play ("Rage");
			yield return new WaitForSeconds(.7f);
			player.Play ("Swipe Medium");
			yield return new WaitForSeconds(.3f);
			player.Play ("Swipe Medium");
			yield return new WaitForSeconds(.3f);
			player.Play ("Swipe Medium");
			player.Play ("Swipe Small");
			yield return new WaitForSeconds(.1f);
			player.Play ("Swipe Medium");
			yield return new WaitForSeconds(.1f);
			player.Play ("Swipe Small");
			yield return new WaitForSeconds(.1f);
		}
	}

	/// <summary>
	/// Impact with surfaces.
	/// </summary>
	public void Impact(float volume){
		// Here the second argument is a volume, while the Dart calls pass an AudioSource.
		player.Play("Impact", volume);
	}

    public void _CustomerAction(MessageCustomerAction msg)
    {
		string tmpCustomer = msg.type;

		// Pegasusotaur and Unicornotaur reuse the Horsotaur clips; for example, Unicornotaur with
		// LeaveHappy plays "Horsotaur Happy".
		if (tmpCustomer == "Pegasusotaur" || tmpCustomer == "Unicornotaur")
			tmpCustomer = "Horsotaur";

		string c = msg.action;
		// Enter plays Door Jingle for every type, and Upset and LeaveAngry share the Angry clip.
		// Any other action plays nothing.
		if(c == "Enter")
			player.Play("Door Jingle", msg.customer.audio);
		else if(c == "ItemSelect")
			player.Play(tmpCustomer + " Order", msg.customer.audio);
		else if(c == "Upset" || c == "LeaveAngry")
			player.Play(tmpCustomer + " Angry", msg.customer.audio);
		else if(c == "LeaveHappy")
			player.Play(tmpCustomer + " Happy", msg.customer.audio);
    }

    public void _ItemBroken(MessageItemBroken msg)
    {
        SetSoundMaterial soundMat = (SetSoundMaterial)msg.breakable.GetComponent(typeof(SetSoundMaterial));
        // Without a SetSoundMaterial, a warning is logged with the item as context and no sound
        // plays.
        if (!soundMat)
        {
            Debug.LogWarning("No sound material on broken item: " + msg.breakable.name, msg.breakable);
        }
        else
        {
            // None breaks silently, so Mino Sad is skipped as well.
            if (soundMat.type == SoundMaterial.None) return;
            // For example, a Glass item plays "Break Glass" and then Mino Sad.
            player.Play("Break " + soundMat.type.ToString());
            player.Play("Mino Sad");
        }
    }
}
