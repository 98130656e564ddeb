using UnityEngine;
using System.Collections;


[AddComponentMenu("Gameplay/Security Manager")]
public class SecurityManager : MonoBehaviour {
	public float rageTimeLimit = 5.0f;
	//maximum amount of grace time to allow per upgrades
	public float insuranceStatBonus = 3.0f;
	public float gracePeriod = 2.0f; //time between being called in and arriving
	public Transform[] tempLocations;
	public Transform tempSpawn;
	
	//RageManager.instance
	private RageManager rage;
	public bool isTriggered = false; //to prevent multiple spawns
	private float timeActive = 0;
	
	public void Start()
	{
		rage = RageManager.instance;
		Messenger.instance.Listen("minotaur",this);
		
		//add grace time to rage timer
		rageTimeLimit += insuranceStatBonus * Game.instance.state.upgrades.GetPercentByIndex(0);
	}
	
	public void Update()
	{
		if (rage.timeEnraged > rageTimeLimit)
		{
			if (!isTriggered) //only once)
				StartCoroutine(SpawnSecurity());
			
			// SpawnSecurity may set this back to false after the grace period, and that allows a
			// later call.
			isTriggered = true; //prevent activation again
		}
		
		//count time security has been out
		if (isTriggered)
			timeActive += Time.deltaTime;
	}
	
	public IEnumerator SpawnSecurity()
	{
		ScoreManager.instance.TextPopup("Security Called!");
		yield return new WaitForSeconds(gracePeriod);
		
		// timeEnraged resets to 0 whenever rage drops below the enrage threshold, so a calm spell
		// during the grace period cancels the arrival.
		if (rage.timeEnraged < rageTimeLimit) //dang he decided to calm down after all during that measly grace period
		{
			//now allow more spawnings
			isTriggered = false;
			yield break;
		}
		
		
		ScoreManager.instance.TextPopup("Security Arrived!");
		// Survival time counts from arrival, not from the call.
		timeActive = 0;
		RecordKeeper.instance.AddTo("Security Encounters");
		
		
		yield return new WaitForSeconds(0.5f);
		
		foreach (Transform location in tempLocations)
			Instantiate(tempSpawn,location.transform.position,location.transform.rotation);
	}
	
	
	//handle positive reset
	public IEnumerator _MinotaurBecameCalm(MessageMinotaurBecameCalm msg)
	{
		if (!isTriggered) //security was never called, or has left already
			yield break;
		
		ScoreManager.instance.TextPopup("Security Left");
		yield return new WaitForSeconds(1.0f);
		
		//save data on how long security survived
		isTriggered = false;
		var time = timeActive;
		yield return new WaitForSeconds(3.0f); //extra time to check if minotaur lived
		
		if (Minotaur.instance.muscles.targetStrength > Minotaur.instance.muscles.stunnedThreshold) //verify minotaur did not die
		{
			RecordKeeper.instance.AddTo("Survived Security Encounters");
			RecordKeeper.instance.Save("Security Survival",time);
			ScoreManager.instance.TextPopup("Security Survival Time: "+Helpers.FormatTime(time));
			
			//achievement: survive security for 30 seconds
			if (time >= 30)
				EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(67));
		}
	}
	
	
	public void Main(){}
}
