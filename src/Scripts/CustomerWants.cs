/*
 * Gives a store item a pickup trigger placed at its position and tied to it, removes itself from
 * items not active in the store, and destroys the trigger on disable.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("")]
public class CustomerWants : MonoBehaviour
{

	public BaseCustomer customer;

	PickupTrigger trigger;
	
	public void Start()
	{
		Item item = (Item) GetComponent(typeof(Item));
		if (!item.activeInStore) {
			
			// Gotta ignore this item..
			Destroy(this);
			return;
		}

		// Create pickup trigger
		trigger = (PickupTrigger) Instantiate(PrefabsChinaShop.instance.pickupTrigger, transform.position, Quaternion.identity);
		trigger.SetItem((Item) GetComponent(typeof(Item)));
	}

	public void OnDisable()
	{
		if (trigger)
			Destroy(trigger.gameObject);
	}
}
