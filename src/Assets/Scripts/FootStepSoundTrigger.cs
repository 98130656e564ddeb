using UnityEngine;


[AddComponentMenu("Sounds/Footstep Sound Trigger")]
public class FootStepSoundTrigger : MonoBehaviour
{
	public float footForce = 0.75f;
	
	public void OnCollisionEnter (Collision col)
	{
		float steppedForce = 0;
		
		if( col.relativeVelocity.sqrMagnitude > footForce*footForce )
		{
			steppedForce = col.relativeVelocity.sqrMagnitude;
			
			GameSounds.instance.FootStep();
		}
	}
}
