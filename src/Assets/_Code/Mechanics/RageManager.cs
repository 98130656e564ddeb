using UnityEngine;

[AddComponentMenu("Gameplay/Rage Manager")]
public class RageManager : MonoBehaviour
{
	//global actual rage level
	public float minotaurRage = 0;
	public float rageChangeSpeed = 1.0f;
	
	private float targetRage = 0;
	[HideInInspector]
	public float timeLastRage = 0;
	[HideInInspector]
	public float timeEnraged = 0;
	
	//in percentage terms
	public float enrageThreshold = 0.7f;
	public float calmThreshold = 0.5f;
	
	//auto-calm settings
	public float calmTimeLow = 1.0f;
	public float calmTimeHigh = 3.0f;
	public float calmStrength = 2.0f;
	
	public float calmPool = 20.0f;
	public float calmPoolDegrade = 0.1f;
	private float calmPoolMax;
	
	public float calmRechargeStrength = 1.0f;
	public float calmRechargeTime = 15.0f;
	
	//--------
	
	public static RageManager instance;
	
	
	public void Awake()
	{
		// A second manager destroys its own object, so instance keeps pointing at the first.
		if (instance)
			DestroyObject(gameObject);
		else
			instance = this;
	}
	
	//--------
	
	public void Start()
	{
		Messenger.instance.Listen("item",this);
		Messenger.instance.Listen("minotaur",this);
		calmPoolMax = calmPool;
	}
	
	/// <summary>
	/// Only AddRage resets timeLastRage. The quiet add and SubtractRage leave the auto-calm timer
	/// running.
	/// </summary>
	public void AddRage(float amount)
	{
		timeLastRage = Time.time;
		targetRage = Mathf.Clamp01(targetRage+amount);
	}
	
	public void AddRageQuietly(float amount) { targetRage = Mathf.Clamp01(targetRage+amount); }
	public void SubtractRage(float amount) { targetRage = Mathf.Clamp01(targetRage-amount); }
	
	public void FixedUpdate()
	{
		var timeSinceRage = Time.time - timeLastRage;
		
		// The pool refills only after calmRechargeTime seconds with no rage and while the target
		// is below 0.8. It is capped at calmPoolMax, which shrinks with use.
		if (timeSinceRage > calmRechargeTime)
		{
			if (targetRage < 0.8f)
				calmPool = Mathf.Clamp(calmPool+calmRechargeStrength*Time.deltaTime,0,calmPoolMax);
		}
		
		//auto-calm, with max prevention via pool
		if (timeSinceRage > calmTimeLow)
		{
			var toCalm = calmStrength * Helpers.PercentInRange(Time.time-timeLastRage,calmTimeLow,calmTimeHigh);
			// The cap to targetRage is applied before the deltaTime scaling.
			if (toCalm > targetRage) //prevent over-calming
				toCalm = targetRage;
			toCalm *= Time.deltaTime;
			//reduce effect as nearing calm threshold (which at is 0)
			toCalm *= Mathf.Clamp01(1-targetRage+0.25f);
			// If the pool cannot cover this step, nothing is calmed this tick.
			if (calmPool > toCalm)
			{
				//using the calm consumes its pool
				calmPool -= toCalm;
				//...and makes it harder to achieve maximum calm again
				calmPoolMax -= toCalm*calmPoolDegrade;
				SubtractRage(toCalm);
			}
		}
		
		//blend rage
		var lastRage = minotaurRage;
		// With rageChangeSpeed 1 and a 0.02 s step, about 2% of the gap to the target closes per
		// tick.
		minotaurRage = Mathf.Clamp01( Mathf.Lerp(minotaurRage,targetRage,rageChangeSpeed*Time.deltaTime) );
		
		//messages on rage state changes (as a whole)
		if (lastRage < enrageThreshold && minotaurRage > enrageThreshold)
			new MessageMinotaurBecameEnraged(Minotaur.instance);
		if (lastRage > calmThreshold && minotaurRage < calmThreshold)
			new MessageMinotaurBecameCalm(Minotaur.instance);
		
		//accumulator, because it needs to be before other things
		if (minotaurRage > enrageThreshold)
			timeEnraged += Time.deltaTime;
		else
			timeEnraged = 0;
		
		
		//debug output	
		DebugWatch.Begin("Rage Manager");
		DebugWatch.Add("Rage Actual",minotaurRage);
		DebugWatch.Add("Rage Target",targetRage);
		DebugWatch.Add("Calm Pool",calmPool);
		DebugWatch.Add("Calm Max",calmPoolMax);
		DebugWatch.Add("Time Since Rage",Time.time-timeLastRage);
		DebugWatch.Add("Time Enraged",timeEnraged);
		DebugWatch.End();
		
	}
	
	
	//--------
	
	public void _MoveTriggered(MessageMoveTriggered msg)
	{
		AddRage(0.025f);
	}
	
	public void _ItemBroken(MessageItemBroken msg)
	{
		AddRage(0.019f); //little bump
	}
	
	public void _MinotaurDied(MessageMinotaurDied msg)
	{
		//instantly chill
		targetRage = 0;
	}
	
	public void Main(){}
}
