using UnityEngine;
using System.Collections;
#pragma warning disable 219
[System.Serializable]
[UnityEngine.AddComponentMenu("Gameplay/Customer")]
public class BaseCustomer : UnityEngine.MonoBehaviour 
{
	public string customerName = "Customer";
	public CounterLocation location = (CounterLocation)null;
	public Purchasable desired = (Purchasable)null;
	public bool leaving = (bool)false;
	private CustomerBalloon balloon = (CustomerBalloon)null;
	public float hearts = (float)1f;
	public float timeItemWait = (float)45f;
	[UnityEngine.HideInInspector]
	public int itemsBrokenDuringRequest = (int)0;
	[UnityEngine.HideInInspector]
	public int itemsBrokenDuringVisit = (int)0;
	[UnityEngine.HideInInspector]
	public int itemsPurchased = 0;
	public float moveSpeed = (float)1.5f;
	
	public	System.Collections.IEnumerator	Start()
	{
		float talkUpgrade;
		talkUpgrade = (float)Game.instance.state.upgrades.GetPercentByIndex((int)4);
		timeItemWait = timeItemWait + (float)10f * talkUpgrade;
		animation["walk"].speed = moveSpeed;
		moveSpeed *= (float)0.88f;
		animation["talking"].wrapMode = UnityEngine.WrapMode.Once;
		animation["angryGesture"].wrapMode = UnityEngine.WrapMode.Once;
		Messenger.instance.Listen("item", (UnityEngine.Component)this);
		Messenger.instance.Listen("minotaur", (UnityEngine.Component)this);
		yield return (UnityEngine.YieldInstruction)new UnityEngine.WaitForSeconds((float)1f);
		new MessageCustomerAction(this, "Enter");
		RecordKeeper.instance.AddTo("Customers Served");
		yield return (UnityEngine.YieldInstruction)StartCoroutine_Auto(WalkToCounter());
		if (ItemManager.instance.CountPurchasable() == 0) {
			StartCoroutine_Auto(LeaveAngry());
			yield break;
		}
		else {
			balloon = (CustomerBalloon)UnityEngine.Object.Instantiate((UnityEngine.Object)PrefabsChinaShop.instance.customerBallon);
			balloon.customer = (BaseCustomer)this;
			balloon.transform.parent = (UnityEngine.Transform)transform;
			yield return (UnityEngine.YieldInstruction)StartCoroutine_Auto(AskForItem());
			StartCoroutine_Auto(MonitorHearts());
			animation.CrossFade((string)"talking", (float)0.5f);
			yield return (UnityEngine.YieldInstruction)new UnityEngine.WaitForSeconds((float)animation["talking"].length);
		}
		animation.CrossFade((string)"idle");
	}
	
	public	System.Collections.IEnumerator	AskForItem()
	{
		hearts = (float)1f;
		yield return (UnityEngine.Coroutine)StartCoroutine_Auto(SelectItem());
	}
	
	public	System.Collections.IEnumerator	MonitorHearts()
	{
		while (!leaving) {
			if (hearts < (float)0.5f) {
				animation.CrossFade((string)"angryIdle", (float)1f);
			}
			if (hearts < (float)0) {
				StartCoroutine_Auto(LeaveAngry());
			}
			yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds((float)0.1f);
		}
	}
	
	public	void _ItemBroken(MessageItemBroken msg)
	{
		hearts -= (float)0.02f;
		itemsBrokenDuringRequest++;
		itemsBrokenDuringVisit++;
		if (((bool)msg.item.purchasable) && (msg.item.purchasable == (UnityEngine.Object)desired)) {
			hearts = (float)0;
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
		if (((bool)msg.item.purchasable) && (msg.item.purchasable == (UnityEngine.Object)desired)) {
			balloon.ClearItem();
			desired = (Purchasable)null;
			msg.item.Destroy();
			hearts = (float)1f;
			purchaseOdds = (float)0.25f + (float)Game.instance.state.upgrades.GetPercentByIndex((int)4) * (float)0.65f + ((float)itemsPurchased * (float)(0.1f * (int)-1));
			if (UnityEngine.Random.Range((float)0, (float)1) < purchaseOdds) {
				StartCoroutine_Auto(AskForItem());
			}
			else {
				StartCoroutine_Auto(LeaveHappy());
			}
		}
	}
	
	public	void _ItemPickup(MessageItemPickup msg)
	{
		if (((bool)msg.item.purchasable) && (msg.item.purchasable == (UnityEngine.Object)desired)) {
			hearts += (float)0.3f;
		}
	}
	
	private	System.Collections.IEnumerator	Leave()
	{
		leaving = true;
		StopCoroutine("WaitItem");
		if ((bool)balloon) {
			balloon.Destroy();
		}
		ClearItemSelection();
		yield return StartCoroutine_Auto(WalkOutStore());
		CustomerManager.instance.RemoveCustomer((BaseCustomer)this);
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
		exitDirection = UnityEngine.Quaternion.LookRotation((UnityEngine.Vector3)(exitLocation - startLocation));
		for (interpolate = (float)0; interpolate < (float)1; interpolate += (float)UnityEngine.Time.deltaTime * (float)1f * (float)moveSpeed) {
			transform.rotation = UnityEngine.Quaternion.Slerp((UnityEngine.Quaternion)startDirection, (UnityEngine.Quaternion)exitDirection, (float)interpolate);
			animation.CrossFade((string)"walk", (float)1f);
			yield return (object)null;
		}
		transform.rotation = (UnityEngine.Quaternion)exitDirection;
		overSeconds = (float)moveSpeed / (float)UnityEngine.Vector3.Distance((UnityEngine.Vector3)startLocation, (UnityEngine.Vector3)exitLocation);
		for (interpolate = (float)0; interpolate < (float)1; interpolate += (float)UnityEngine.Time.deltaTime * (float)overSeconds) {
			transform.position = UnityEngine.Vector3.Lerp((UnityEngine.Vector3)startLocation, (UnityEngine.Vector3)exitLocation, (float)interpolate);
			animation.CrossFade((string)"walk");
			yield return (object)null;
		}
		transform.position = (UnityEngine.Vector3)exitLocation;
		animation.CrossFade("idle");
}
	
	private	System.Collections.IEnumerator	LeaveAngry()
	{
		leaving = true;
		new MessageCustomerAction(this, "LeaveAngry");
		animation.CrossFade((string)"angryGesture", (float)0.5f);
		yield return new UnityEngine.WaitForSeconds((float)(animation["angryGesture"].length - 0.5f));
		animation.CrossFade("idle", (float)0.5f);
		StartCoroutine_Auto(Leave());
}
	
	public	System.Collections.IEnumerator	LeaveHappy()
	{
		leaving = true;
		new MessageCustomerAction(this, "LeaveHappy");
		yield return new UnityEngine.WaitForSeconds((float)1f);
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
		animation.CrossFade((string)"walk");
		startLocation = transform.position;
		counterLocation = location.transform.position;
		startDirection = UnityEngine.Quaternion.LookRotation((UnityEngine.Vector3)(counterLocation - startLocation));
		counterDirection = location.transform.rotation;
		transform.rotation = (UnityEngine.Quaternion)startDirection;
		overSeconds = (float)moveSpeed / (float)UnityEngine.Vector3.Distance((UnityEngine.Vector3)startLocation, (UnityEngine.Vector3)counterLocation);
		for (interpolate = (float)0; interpolate < (float)1; interpolate += (float)UnityEngine.Time.deltaTime * (float)overSeconds) {
			transform.position = UnityEngine.Vector3.Lerp((UnityEngine.Vector3)startLocation, (UnityEngine.Vector3)counterLocation, (float)interpolate);
			animation.CrossFade((string)"walk");
			yield return (object)null;
		}
		transform.position = (UnityEngine.Vector3)counterLocation;
		for (interpolate = (float)0; interpolate < (float)1; interpolate += (float)UnityEngine.Time.deltaTime * (float)2f * (float)moveSpeed) {
			transform.rotation = UnityEngine.Quaternion.Slerp((UnityEngine.Quaternion)startDirection, (UnityEngine.Quaternion)counterDirection, (float)interpolate);
			animation.CrossFade("idle", (float)1f);
			yield return (object)null;
		}
		transform.rotation = (UnityEngine.Quaternion)counterDirection;
}
	
	private	void ClearItemSelection()
	{
		if ((bool)desired) {
			if ((bool)desired.item.grip) {
				ScoreManager.instance.TextPopup("Customer Left", desired.transform.position);
				desired.item.grip.Drop();
			}
			UnityEngine.Object.Destroy(desired.GetComponent(typeof(CustomerWants)));
			desired = null;
		}
}
	
	private	System.Collections.IEnumerator	SelectItem()
	{
		yield return (UnityEngine.WaitForSeconds)null;
		Purchasable selected;
		selected = ItemManager.instance.GetRandomPurchasable();
		if (!((bool)selected)) {
			StartCoroutine_Auto(LeaveAngry());
		}
		else {
			new MessageCustomerAction(this, "ItemSelect");
			desired = selected;
			CustomerWants wanting;
			wanting = (CustomerWants)selected.gameObject.AddComponent(typeof(CustomerWants));
			wanting.customer = (BaseCustomer)this;
			balloon.ShowItem((Item)desired.item);
			StartCoroutine("WaitItem");
			yield return (UnityEngine.WaitForSeconds)new UnityEngine.WaitForSeconds((float)1.5f);
			if (((bool)desired) && (bool)desired.item) {
				ScoreManager.instance.TextPopup((string)("Wants " + desired.item.itemName), (UnityEngine.Vector3)transform.position);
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
		itemsBrokenDuringRequest = 0;
		Transform itemTrans;
		Transform counterTrans;
		itemTrans = (Transform)desired.transform;
		counterTrans = (Transform)location.transform;
		validYards = (float)2.45f;
		sqrValidYards = validYards * validYards;
		while (true) {
			prevHearts = (float)hearts;
			hearts = hearts - UnityEngine.Time.deltaTime / timeItemWait * (1 + RageManager.instance.minotaurRage * (float)8);
			if (((prevHearts > (float)0.66f && hearts < (float)0.66f) || (prevHearts > (float)0.33f && hearts < (float)0.33f))) {
				new MessageCustomerAction(this, "Upset");
			}
			if ((bool)itemTrans) {
				distance = (UnityEngine.Vector3)(((UnityEngine.Vector3)(itemTrans.position - counterTrans.position)));
				if (distance.sqrMagnitude < sqrValidYards) {
					itemsPurchased++;
					itemsSold = RecordKeeper.instance.AddTo("Items Sold");
					if (itemsSold.GetGame() >= (double)30) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(73));
					if (itemsSold.GetGlobal() >= (double)500) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(78));
					if (Minotaur.instance.muscles.darts.Count >= 5) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(66));
					brokenRecord = RecordKeeper.instance.Get("Items Broken");
					if (brokenRecord.GetGame() == 0 && itemsSold.GetGame() >= 10) EvvivanAchievements.instance.StartCoroutine_Auto(EvvivanAchievements.instance.Did(63));
					new MessageItemDelivered((Item)desired.GetComponent(typeof(Item)), (BaseCustomer)this);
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
