/*
 * Keeps a single registry of items and of their breakable and purchasable parts, and counts broken
 * and delivered items from messages heard on the item channel. Items add and remove themselves
 * through Register and Unregister. Once items have spawned, the list sizes are saved as the
 * initial totals. GetRandomPurchasable hands out purchasables without replacement. In debug mode
 * the manager shows the list sizes and lets a key break a random breakable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gameplay/Item Manager")]
public class ItemManager : MonoBehaviour {
	
	ArrayList items = new ArrayList();
	ArrayList breakables = new ArrayList();
	ArrayList purchasables = new ArrayList();
	
	public int countInitialItems = 0;
	public int countInitialBreakable = 0;
	public int countInitialPurchasable = 0;
	public int countBroken = 0;
	public int countDelivered = 0;

	public static ItemManager instance;
	
	/// <summary>
	/// A second manager destroys its own GameObject, so the first one stays as instance.
	/// </summary>
	public void Awake () {
		if ( instance != null ) {
			Destroy(gameObject);
		}else{
			instance = this;
		}
	}
	
	public void Start () {
		Messenger.instance.Listen("item", this);
	}
	
	public void _ItemBroken ( MessageItemBroken msg ) {
		countBroken ++;
	}
	
	public void _ItemDelivered ( MessageItemDelivered msg ) {
		countDelivered ++;
	}
	
	public IEnumerator _ItemsSpawned ( MessageItemsSpawned msg ) {
		// Waits one frame before saving the totals, so registrations made during that frame are
		// included in the initial counts.
		yield return null;
		countInitialItems = items.Count;
		countInitialBreakable = breakables.Count;
		countInitialPurchasable = purchasables.Count;
	}
	
	public void Register ( Item item ) {
		if ( !items.Contains(item) ) {
			items.Add(item);
		}
		if ( item.breakable && !breakables.Contains(item.breakable) ) {
			breakables.Add(item.breakable);
		}
		if ( item.purchasable && !purchasables.Contains(item.purchasable) ) {
			purchasables.Add(item.purchasable);
		}
	}
	
	public void Unregister ( Item item ) {
		items.Remove(item);
		if ( item.breakable ) {
			breakables.Remove(item.breakable);
		}
		if ( item.purchasable ) {
			purchasables.Remove(item.purchasable);
		}
	}
	
	public Purchasable GetRandomPurchasable () {
		Purchasable purchasable = null;
		
		if ( purchasables.Count > 0 ) {
			purchasable = (Purchasable)purchasables[ Random.Range( 0, purchasables.Count ) ];
			// The pick is removed, so repeated calls never return the same purchasable twice and
			// return null once none are left.
			purchasables.Remove( purchasable );
		}
		
		return purchasable;
	}
	
	public int CountPurchasable () {
		return purchasables.Count;
	}
	
	public void Update () {
		if ( Global.instance.debug ) {
			DebugWatch.Begin("Item Manager");
			DebugWatch.Add("Items",items.Count);
			DebugWatch.Add("Breakables",breakables.Count);
			DebugWatch.Add("Purchasables",purchasables.Count);
			DebugWatch.End();

			if ( Input.GetKeyDown("y") ) {
				if ( breakables.Count > 0 ) {
					Breakable breakable = (Breakable) breakables[ Random.Range(0,breakables.Count) ];
					breakable.Kill(Vector3.zero);
				}
			}
		}
	}
}
