/*
 * Runs one shop customer from arrival to exit as a chain of coroutines. Start walks to the
 * assigned counter, asks for a random purchasable item, then watches hearts, which stand for
 * patience. WaitItem drains hearts each frame and records a sale once the wanted item is within
 * reach of the counter, while the item handlers lower or restore hearts as items are broken,
 * picked up or delivered. Both LeaveAngry and LeaveHappy set leaving and end in Leave, which stops
 * the wait, removes the balloon and selection, walks to the tagged exit and calls
 * CustomerManager.RemoveCustomer.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 219
[System.Serializable]
[UnityEngine.AddComponentMenu("Gameplay/Customer")]
public class BaseCustomer : UnityEngine.MonoBehaviour 
{
	public string customerName = "Customer";
	/// <summary>
	/// Counter spot to walk to and face; WalkToCounter and WaitItem read its transform, so it must
	/// be set before Start reaches the walk.
	/// </summary>
	public CounterLocation location = null;
	/// <summary>
	/// Wanted item; set by SelectItem and cleared on delivery or when leaving.
	/// </summary>
	public Purchasable desired = null;
	/// <summary>
	/// Set as soon as any leave begins; it ends the MonitorHearts loop and blocks a second leave
	/// from _MinotaurDied.
	/// </summary>
	public bool leaving = false;
	private CustomerBalloon balloon = null;
	/// <summary>
	/// Patience, reset to 1 per request: below 0.5 plays the angry idle, below 0 the customer
	/// leaves, and the balloon draws it.
	/// </summary>
	public float hearts = 1f;
	/// <summary>
	/// Seconds for hearts to drain from 1 to 0 at zero rage; Start adds 10 per full upgrade
	/// percent, so 0.5 gives 50.
	/// </summary>
	public float timeItemWait = 45f;
	[UnityEngine.HideInInspector]
	public int itemsBrokenDuringRequest = 0;
	[UnityEngine.HideInInspector]
	public int itemsBrokenDuringVisit = 0;
	[UnityEngine.HideInInspector]
	public int itemsPurchased = 0;
	public float moveSpeed = 1.5f;
	
	public	System.Collections.IEnumerator	Start()
	{
		float advertisingUpgrade;
		advertisingUpgrade = Game.instance.state.upgrades.GetPercentByIndex(4);
		timeItemWait = timeItemWait + 10f * advertisingUpgrade;
		// The walk animation uses the full value while movement uses the reduced one, e.g. 1.5
		// becomes 1.32 units per second.
		animation["walk"].speed = moveSpeed;
		moveSpeed *= 0.88f;
		animation["talking"].wrapMode = UnityEngine.WrapMode.Once;
		animation["angryGesture"].wrapMode = UnityEngine.WrapMode.Once;
		Messenger.instance.Listen("item", this);
		Messenger.instance.Listen("minotaur", this);
		yield return new UnityEngine.WaitForSeconds(1f);
		new MessageCustomerAction(this, "Enter");
		RecordKeeper.instance.AddTo("Customers Served");
		yield return StartCoroutine_Auto(WalkToCounter());
		// Checked only after the walk; with nothing purchasable the customer leaves without a
		// balloon, which Leave tolerates by testing balloon first.
		if (ItemManager.instance.CountPurchasable() == 0) {
			StartCoroutine_Auto(LeaveAngry());
			yield break;
		}
		else {
			balloon = (CustomerBalloon)UnityEngine.Object.Instantiate(PrefabsChinaShop.instance.customerBallon);
			balloon.customer = this;
			balloon.transform.parent = transform;
			// Waits through SelectItem, including its 1.5 second pause, so talking starts after
			// the wanted-item popup and hearts are monitored only after the first request.
			yield return StartCoroutine_Auto(AskForItem());
			StartCoroutine_Auto(MonitorHearts());
			animation.CrossFade("talking", 0.5f);
			yield return new UnityEngine.WaitForSeconds(animation["talking"].length);
		}
		animation.CrossFade("idle");
	}
	
	public	System.Collections.IEnumerator	AskForItem()
	{
		hearts = 1f;
		yield return StartCoroutine_Auto(SelectItem());
	}
	
	public	System.Collections.IEnumerator	MonitorHearts()
	{
		// Polls ten times a second; LeaveAngry sets leaving before its first yield, so the loop
		// stops on its next pass.
		while (!leaving) {
			if (hearts < 0.5f) {
				animation.CrossFade("angryIdle", 1f);
			}
			if (hearts < 0) {
				StartCoroutine_Auto(LeaveAngry());
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
		}
	}
	
	public	void _ItemBroken(MessageItemBroken msg)
	{
		// Any break costs 0.02 hearts; breaking the wanted item sets hearts to 0, which is not
		// below 0, so the leave is started here directly.
		hearts -= 0.02f;
		itemsBrokenDuringRequest++;
		itemsBrokenDuringVisit++;
		if (((bool)msg.item.purchasable) && (msg.item.purchasable == desired)) {
			hearts = 0;
			balloon.BreakItem();
			StartCoroutine_Auto(LeaveAngry());
		}
	}
	
	public	void _MinotaurDied(MessageMinotaurDied msg)
	{
		if (!leaving)
			StartCoroutine_Auto(LeaveAngry());
	}
	
	public	void _ItemDelivered(MessageItemDelivered msg)
	{
		float purchaseOdds;
		if (((bool)msg.item.purchasable) && (msg.item.purchasable == desired)) {
			balloon.ClearItem();
			desired = null;
			msg.item.Destroy();
			hearts = 1f;
			// Chance of a further request; with upgrade percent 1 and two purchases it is 0.25 +
			// 0.65 - 0.2 = 0.7.
			purchaseOdds = 0.25f + Game.instance.state.upgrades.GetPercentByIndex(4) * 0.65f + (itemsPurchased * -0.1f);
			if (UnityEngine.Random.Range(0, 1f) < purchaseOdds) {
				StartCoroutine_Auto(AskForItem());
			}
			else {
				StartCoroutine_Auto(LeaveHappy());
			}
		}
	}
	
	public	void _ItemPickup(MessageItemPickup msg)
	{
		if (((bool)msg.item.purchasable) && (msg.item.purchasable == desired)) {
			// Each pickup of the wanted item adds 0.3 hearts.
			hearts += 0.3f;
		}
	}
	
	private	System.Collections.IEnumerator	Leave()
	{
		leaving = true;
		// Stopping by name reaches only the WaitItem that SelectItem started by name, so no sale
		// is recorded after leaving starts.
		StopCoroutine("WaitItem");
		if ((bool)balloon) {
			balloon.Destroy();
		}
		ClearItemSelection();
		yield return StartCoroutine_Auto(WalkOutStore());
		CustomerManager.instance.RemoveCustomer(this);
}
	
	private	System.Collections.IEnumerator	WalkOutStore()
	{
		UnityEngine.Transform exit;
		UnityEngine.Vector3 startLocation;
		UnityEngine.Vector3 exitLocation;
		UnityEngine.Quaternion startDirection;
		UnityEngine.Quaternion exitDirection;
		float interpolate;
		float overSeconds;
		exit = GameObject.FindWithTag("Customer Exit").transform;
		startLocation = transform.position;
		exitLocation = exit.position;
		startDirection = transform.rotation;
		exitDirection = UnityEngine.Quaternion.LookRotation(exitLocation - startLocation);
		// Turns in place first at moveSpeed per second, about 0.76 seconds at 1.32, then walks at
		// moveSpeed units per second; each loop stops short of 1, so the final pose is set
		// afterwards.
		for (interpolate = 0; interpolate < 1; interpolate += UnityEngine.Time.deltaTime * 1f * moveSpeed) {
			transform.rotation = UnityEngine.Quaternion.Slerp(startDirection, exitDirection, interpolate);
			animation.CrossFade("walk", 1f);
			yield return null;
		}
		transform.rotation = exitDirection;
		overSeconds = moveSpeed / UnityEngine.Vector3.Distance(startLocation, exitLocation);
		for (interpolate = 0; interpolate < 1; interpolate += UnityEngine.Time.deltaTime * overSeconds) {
			transform.position = UnityEngine.Vector3.Lerp(startLocation, exitLocation, interpolate);
			animation.CrossFade("walk");
			yield return null;
		}
		transform.position = exitLocation;
		animation.CrossFade("idle");
}
	
	private	System.Collections.IEnumerator	LeaveAngry()
	{
		leaving = true;
		new MessageCustomerAction(this, "LeaveAngry");
		animation.CrossFade("angryGesture", 0.5f);
		// Ends 0.5 seconds before the gesture does, so the 0.5 second crossfade to idle covers the
		// tail.
		yield return new UnityEngine.WaitForSeconds(animation["angryGesture"].length - 0.5f);
		animation.CrossFade("idle", 0.5f);
		StartCoroutine_Auto(Leave());
}
	
	public	System.Collections.IEnumerator	LeaveHappy()
	{
		leaving = true;
		new MessageCustomerAction(this, "LeaveHappy");
		yield return new UnityEngine.WaitForSeconds(1f);
		StartCoroutine_Auto(Leave());
}
	
	private	System.Collections.IEnumerator	WalkToCounter()
	{
		UnityEngine.Vector3 startLocation;
		UnityEngine.Vector3 counterLocation;
		UnityEngine.Quaternion startDirection;
		UnityEngine.Quaternion counterDirection;
		float interpolate;
		float overSeconds;
		animation.CrossFade("walk");
		startLocation = transform.position;
		counterLocation = location.transform.position;
		startDirection = UnityEngine.Quaternion.LookRotation(counterLocation - startLocation);
		counterDirection = location.transform.rotation;
		transform.rotation = startDirection;
		// Rate per second of the lerp: a 6.6 unit walk at 1.32 gives 0.2, about 5 seconds.
		overSeconds = moveSpeed / UnityEngine.Vector3.Distance(startLocation, counterLocation);
		for (interpolate = 0; interpolate < 1; interpolate += UnityEngine.Time.deltaTime * overSeconds) {
			transform.position = UnityEngine.Vector3.Lerp(startLocation, counterLocation, interpolate);
			animation.CrossFade("walk");
			yield return null;
		}
		transform.position = counterLocation;
		// Turns to the counter's facing at twice moveSpeed, about 0.38 seconds at 1.32.
		for (interpolate = 0; interpolate < 1; interpolate += UnityEngine.Time.deltaTime * 2f * moveSpeed) {
			transform.rotation = UnityEngine.Quaternion.Slerp(startDirection, counterDirection, interpolate);
			animation.CrossFade("idle", 1f);
			yield return null;
		}
		transform.rotation = counterDirection;
}
	
	private	void ClearItemSelection()
	{
		if ((bool)desired) {
			// If the wanted item is being held, it is dropped with a popup.
			if ((bool)desired.item.grip) {
				ScoreManager.instance.TextPopup("Customer Left", desired.transform.position);
				desired.item.grip.Drop();
			}
			// Removes the CustomerWants marker that SelectItem added.
			UnityEngine.Object.Destroy(desired.GetComponent(typeof(CustomerWants)));
			desired = null;
		}
}
	
	private	System.Collections.IEnumerator	SelectItem()
	{
		yield return null;
		Purchasable selected;
		selected = ItemManager.instance.GetRandomPurchasable();
		if (!((bool)selected)) {
			StartCoroutine_Auto(LeaveAngry());
		}
		else {
			new MessageCustomerAction(this, "ItemSelect");
			desired = selected;
			CustomerWants wanting;
			// Marks the chosen item with a CustomerWants pointing back at this customer.
			wanting = (CustomerWants)selected.gameObject.AddComponent(typeof(CustomerWants));
			wanting.customer = this;
			balloon.ShowItem(desired.item);
			// Started by name so Leave can stop it with StopCoroutine.
			StartCoroutine("WaitItem");
			yield return new UnityEngine.WaitForSeconds(1.5f);
			// Rechecked after the pause because delivery, breakage or leaving may have cleared
			// desired.
			if (((bool)desired) && (bool)desired.item) {
				ScoreManager.instance.TextPopup("Wants " + desired.item.itemName, transform.position);
			}
		}
}
	
	public	System.Collections.IEnumerator	WaitItem()
	{
		float prevHearts;
		UnityEngine.Vector3 distance;
		DataRecord itemsSold;
		DataRecord brokenRecord;
		float validYards;
		float sqrValidYards;
		// Counts breaks for this request only.
		itemsBrokenDuringRequest = 0;
		Transform itemTrans;
		Transform counterTrans;
		itemTrans = desired.transform;
		counterTrans = location.transform;
		validYards = 2.45f;
		// Comparing squared lengths avoids a square root; 2.45 squared is about 6.0.
		sqrValidYards = validYards * validYards;
		while (true) {
			prevHearts = hearts;
			// At zero rage hearts empties over timeItemWait seconds; rage 0.5 makes it five times
			// faster.
			hearts = hearts - UnityEngine.Time.deltaTime / timeItemWait * (1 + RageManager.instance.minotaurRage * 8);
			// Upset fires once when hearts crosses 0.66 and once when it crosses 0.33.
			if (((prevHearts > 0.66f && hearts < 0.66f) || (prevHearts > 0.33f && hearts < 0.33f))) {
				new MessageCustomerAction(this, "Upset");
			}
			// The item may have been destroyed, so distance is checked only while its transform
			// exists.
			if ((bool)itemTrans) {
				distance = itemTrans.position - counterTrans.position;
				if (distance.sqrMagnitude < sqrValidYards) {
					itemsPurchased++;
					itemsSold = RecordKeeper.instance.AddTo("Items Sold");
					if (itemsSold.GetGame() >= (double)30) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(73));
					if (itemsSold.GetGlobal() >= (double)500) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(78));
					if (Minotaur.instance.muscles.darts.Count >= 5) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(66));
					brokenRecord = RecordKeeper.instance.Get("Items Broken");
					// Needs no items broken this game and at least 10 sold.
					if (brokenRecord.GetGame() == 0 && itemsSold.GetGame() >= 10) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(63));
					// Announces the sale with a MessageItemDelivered, then leaves the loop, ending
					// this request's wait.
					new MessageItemDelivered((Item)desired.GetComponent(typeof(Item)), this);
					break;
				}
			}
			yield return null;
		}
	}
	
	public void Main()
	{
	}
}
