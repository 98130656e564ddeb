/*
 * Turns item and game messages into money scores, combo and achievement triggers, and floating
 * text popups. Each broken item's cost is scaled by the minotaur's rage against three thresholds,
 * which the first upgrade shifts at Start. The result goes through ScoreKeeper, and the level and
 * game totals are copied into Game state. Break popups are batched by a restartable Invoke timer.
 * Update watches rage crossing rageEqual to toggle "rage insurance" and reset the rampage tracker.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Library/Scoring/Score Keeper")]
public class ScoreManager : MonoBehaviour
{
	//rage levels that affect profit calculation
	public float rageLow = 0.2f;
	/// <summary>
	/// Breaks at or above this rage score positively; breaks below it cost money.
	/// </summary>
	public float rageEqual = 0.25f;
	public float rageHigh = 0.5f;
	
	//pop-up money notification
	public float popupBuffer = 0.2f;
	public int popupMoneyLow = 300;
	public int popupMoneyHigh = 5000;
	public float popupScaleLow = 0.2f;
	public float popupScaleHigh = 0.5f;

	//insurance
	public float insuranceScoreMultiply = 1.0f;
	public float insuranceStatBoost = 0.35f;
	
	public ScoreKeeper keeper;

	
	public int breakCount = 0;
	public int insuranceCount = 0;
	
	/// <summary>
	/// Keyed by item name, so its Count is the number of distinct item names broken since rage last
	/// rose past rageEqual.
	/// </summary>
	private Hashtable rampageItemTracker = new Hashtable();
	
	public static ScoreManager instance;
	
	public void Awake()
	{
		instance = this;
	}
	
	public void Start()
	{
		keeper = (ScoreKeeper)FindObjectOfType(typeof(ScoreKeeper));
		if (keeper == null)
			Debug.LogError("ScoreManager can't find the ScoreKeeper");
		else
		{
			keeper.manager = gameObject;
			Messenger.instance.Listen("item",this);
			Messenger.instance.Listen("game",this);
			
			// At percent 0 the thresholds rise: rageLow becomes 0.22 and rageEqual becomes 0.30.
			// At percent 1 they fall to 0.18 and 0.20.
			float percent = Game.instance.state.upgrades.GetPercentByIndex(0);
			
			rageLow += rageLow * Mathf.Lerp(0.1f,-0.1f,percent);
			rageEqual += rageEqual * Mathf.Lerp(0.2f,-0.2f,percent);
			rageHigh += rageHigh * Mathf.Lerp(0.1f,-0.1f,percent);
		}
	}

	//************
	private int accumulatePoints = 0;
	private Vector3 accumulatePosition = Vector3.zero;
	private int accumulateCount = 0;
	
	/// <summary>
	/// Each call restarts the timer, so breaks arriving within popupBuffer of each other merge into
	/// one popup.
	/// </summary>
	private void AccumulateMoneyPopup(int points,Vector3 position)
	{
		accumulatePoints += points;
		accumulatePosition += position;
		accumulateCount += 1;
		
		CancelInvoke("FlushMoneyPopup");
		Invoke("FlushMoneyPopup",popupBuffer);
	}
	
	public void FlushMoneyPopup()
	{
		// The position is averaged. For example, three breaks totalling 900 show "+$900 (3)" at
		// their mean point.
		string suffix = (accumulateCount <= 1) ? string.Empty : string.Format(" ({0})",accumulateCount);
		MoneyPopup(accumulatePoints,accumulatePosition/accumulateCount,suffix);
		
		// Reset after showing the popup, so the next batch starts from zero.
		accumulateCount = 0;
		accumulatePosition = Vector3.zero;
		accumulatePoints = 0;
	}
	
	public DataScoreEvent ScoreEvent(string type,string variant,int points,Vector3 position)
	{
		// The keeper decides the final points. Callers use data.points, not the value they passed
		// in.
		var data = keeper.ScoreEvent(type,variant,points,position);
		
		//record score
		Game.instance.state.score = keeper.scoresLevel.total;
		Game.instance.state.total = keeper.scoresGame.total;
		
		if (Game.instance.state.total >= 1000000)
			EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(65));
		
		return data;
	}
	
	
	public void MoneyPopup(int points,Vector3 position,string suffix)
	{
		TextMeshPop prefab = null;
		string text = null;
		// Negative points use the bad prefab, and the sign is moved into the text.
		if (points >= 0)
		{
			prefab = PrefabsChinaShop.instance.textGood;
			text = string.Format("+${0:#,0}{1}",points,suffix);
		}
		else
		{
			prefab = PrefabsChinaShop.instance.textBad;
			text = string.Format("-${0:#,0}{1}",points*-1,suffix);
		}
		
		var popup = (TextMeshPop)Instantiate(prefab,position,Quaternion.identity);
		popup.SetText(text);
		
		//adjust size
		var pointsize = Helpers.PercentInRange(Mathf.Abs(points),popupMoneyLow,popupMoneyHigh);
		var popupscale = Mathf.Lerp(popupScaleLow,popupScaleHigh,pointsize);
		// Low rage enlarges popups: ×1.8 at rage 0, ×1.4 at 0.5, ×1.0 at 1.
		popupscale *= 1f + (1f-RageManager.instance.minotaurRage)*0.8f;
		popup.transform.localScale = Vector3.one * popupscale;
	}
	
	
	public void TextPopup(string text,Vector3 position)
	{
		var prefab = PrefabsChinaShop.instance.textNeutral;
		var popup = (TextMeshPop)Instantiate(prefab,position,Quaternion.identity);
		popup.SetText(text);
	}
	
	public void TextPopup(string text)
	{
		// Without a position, the text appears at the minotaur's pin.
		TextPopup(text,Minotaur.instance.pin.transform.position);
	}

	//------------
	
	public void _ItemBroken(MessageItemBroken msg)
	{
		var rage = RageManager.instance.minotaurRage;
		
		var multiply = -1f;
		
		//calculate score multiple from minotaur's rage state
		if (rage < rageLow) //below calm
		{
			// Calm breaks lose the item's full cost.
			multiply = -1f;
		}
		else
		if (rageLow < rage && rage < rageEqual)
		{
			multiply = -1f * Helpers.PercentInRange(rage,rageEqual,rageLow);
		}
		else
		{
			multiply = Helpers.PercentOverRange(rage,rageEqual,rageHigh);
		}
		
		
		//calculate score from destroyed item value
		float value = msg.breakable.cost;
		value *= multiply;
		
		//insurance boost
		float percent = Game.instance.state.upgrades.GetPercentByIndex(0);
		// The insurance boost applies only to positive values. For example, cost 100 × 0.5 with
		// percent 1 gives 100 × 0.5 × 1.35 = 67.5, which becomes 67.
		if (value > 0)
		{
			value *= 1f + (percent*insuranceStatBoost);
			value *= insuranceScoreMultiply;
		}
		
		//register score event
		DataScoreEvent data = ScoreEvent((value > 0) ? "insurance" : "break",msg.item.itemName,(int)value,msg.item.transform.position);
		
		if (data.points > 0)
		{
			//break achievements
			if (RecordKeeper.instance.Get("Items Broken").GetLevel() == 0)
				EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(74));
		}
		
		//allow counting
		Helpers.HashtableAddTo(rampageItemTracker,msg.item.itemName,1);
		// Six distinct item names broken while raging above rageEqual grants the achievement.
		if (RageManager.instance.minotaurRage > rageEqual)
			if (rampageItemTracker.Count >= 6)
				EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(75));
		
		//accumulate score popup
		AccumulateMoneyPopup(data.points,msg.item.transform.position);
	}
	
	public void _ItemPickup(MessageItemPickup msg)
	{
		TextPopup(msg.item.itemName + " Picked Up");
	}
	
	public void _ItemDelivered(MessageItemDelivered msg)
	{
		int chain = msg.customer.itemsPurchased;
		// The chain bonus grows slowly: chain 1 gives ×1 and chain 32 gives ×2. A chain of 0 makes
		// the sale worth 0.
		float combo = Mathf.Pow(chain,0.2f);
		DataScoreEvent data = ScoreEvent("sell",msg.item.itemName,(int)(msg.item.purchasable.cost*combo*msg.customer.hearts),msg.item.transform.position);
		string suffix = (chain <= 1) ? string.Empty : string.Format(" ({0} Chain)",chain);
		// Sales pop up immediately at the customer, bypassing the break batching.
		MoneyPopup(data.points,msg.customer.transform.position," Sale"+suffix);
	}
	
	
	public void _DayComplete(MessageDayComplete msg)
	{
		
		// The bailout amount is the deficit plus 5000. For example, a total of -2000 gives 7000.
		if ((Game.instance.state.total < 0) && (Game.instance.state.day != 5))
			keeper.Bonus("bailout",Game.instance.state.total*-1+5000);
		

		int itemsbroken = (int)RecordKeeper.instance.GetValue("Items Broken");
		// The else makes these tiers exclusive: over 100 breaks earns only break-2. The same
		// pattern applies to sales below.
		if (itemsbroken > 100)
			keeper.Bonus("break-2");
		else
		if (itemsbroken > 50)
			keeper.Bonus("break-1");
		
		if (itemsbroken == 0)
			keeper.Bonus("nobreaks");
		
		int itemssold = (int)RecordKeeper.instance.GetValue("Items Sold");
		if (itemssold > 10)
			keeper.Bonus("sell-2");
		else
			if (itemssold > 5)
				keeper.Bonus("sell-1");
		
		if (itemssold == 0)
			keeper.Bonus("nosells");
		
		if (Minotaur.instance.muscles.darts.Count >= 5)
		{
			// A targetStrength of exactly 0.1 earns neither dart bonus.
			if (Minotaur.instance.muscles.targetStrength > 0.1f)
				keeper.Bonus("dartalive");
			else
				if (Minotaur.instance.muscles.targetStrength < 0.1f)
					keeper.Bonus("dartdeath");
		}
		
		if (RecordKeeper.instance.GetValue("Security Encounters") > 3)
			keeper.Bonus("securityflirt");
		
		
	}
	
	
	//combo finish event
	public void Score_ComboDone(ScoreCombo combo)
	{
		// Only combos longer than 3 get a text popup. The record saves below still run for every
		// finished combo.
		if (combo.currentCombo > 3)
			TextPopup(string.Format("{0}x {1} Combo!",combo.currentCombo,combo.name));
		//over-arching combo awards
		if (combo.type == "sell")
		{
			RecordKeeper.instance.Save("Max Item Sale Combo",combo.currentCombo);
			
			if (combo.currentCombo >= 4)
				EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(69));
		}
		
		if (combo.type == "insurance")
		{
			RecordKeeper.instance.Save("Max Insurance Combo",combo.currentCombo);
			
			if (combo.currentCombo >= 30)
				EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(68));
		}
	}
	
	
	public int GetScoreDay()
	{
		return keeper.scoresLevel.total;
	}
	
	
	private float rageLast = 0;
	
	public void Update()
	{
		var rage = RageManager.instance.minotaurRage;
		
		// Edge detection against the previous frame. rageLast starts at 0, so the first upward
		// crossing announces insurance on and clears the rampage tracker.
		if (rageLast < rageEqual && rage > rageEqual)	
		{
			rampageItemTracker.Clear();
			TextPopup("Rage Insurance On",Minotaur.instance.pin.transform.position+Vector3.up);
		}
		if (rageLast > rageEqual && rage < rageEqual)
			TextPopup("Rage Insurance Off",Minotaur.instance.pin.transform.position+Vector3.up);
		
		rageLast = rage;
	}
	
	public void Main(){}
}
