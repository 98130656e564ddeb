/*
 * Plays a footstep sound when collision speed exceeds footForce, comparing squared values.
 */
using UnityEngine;


[AddComponentMenu("Sounds/Footstep Sound Trigger")]
public class FootStepSoundTrigger : MonoBehaviour
{
	public float footForce = 0.75f;
	
	public void OnCollisionEnter (Collision col)
	{
		if( col.relativeVelocity.sqrMagnitude > footForce*footForce )
		{
			GameSounds.instance.FootStep();
		}
	}
}
