using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gameplay/Breakable Item")]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Item))]
public class Breakable : MonoBehaviour
{

	public int cost = 100;
	public float breakForce = 10;
	public float hitForce = 0.5f;
	public GameObject brokenPrefab;
	public GameObject breakParticles;

	bool broken = false;
	[HideInInspector] public Item item;	// Not entirely unnecessary, but will avoid doing getComponents too often

	public void Awake()
	{
		item = (Item) GetComponent(typeof(Item));
	}

	public void OnCollisionEnter(Collision col)
	{
		// Whitelist objects that won't break the item
		if (col.gameObject.CompareTag("Can't Break Items"))
			return;

		// A held item (grip set) needs double the squared force both to play an impact sound and
		// to break.
		float multiplier = item.grip ? 2 : 1;
		if (!broken) {


			// Thresholds compare squared speeds, and the grip multiplier scales the squared value.
			// With breakForce 10 while held, sqrMagnitude must exceed 200, so the speed must pass
			// about 14.1, not 20.
			if (col.relativeVelocity.sqrMagnitude > hitForce * hitForce * multiplier)
				GameSounds.instance.Impact(col.relativeVelocity.sqrMagnitude);
		}


		// Only break if there is a greater force than the threshold, and the item is not already broken
		if (!broken)
		{
			if (col.relativeVelocity.sqrMagnitude > breakForce * breakForce * multiplier) {

				// Set before Kill so that further collisions in the same frame can't break the
				// item a second time.
				broken = true;
				Kill(col.relativeVelocity);

			}
		}
	}

	public void Kill(Vector3 relativeVelocity)
	{
		new MessageItemBroken((Item) GetComponent(typeof(Item)));
		Messenger.instance.Deliver();


		DataRecord record = RecordKeeper.instance.AddTo("Items Broken", 1);

		// The all-time total and the current-game total are checked against separate thresholds.
		if (record.GetGlobal() >= 20000)
			EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(64));

		if (record.GetGame() >= 1000)
			EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(72));
		

		if (brokenPrefab) {
		
			GameObject broken = (GameObject) Instantiate(brokenPrefab, transform.position, transform.rotation);


			// We gotta do this because we need to instantiate a far away object with a rigidbody. Unity is funny at that.
			Component[] rigidbodies = broken.GetComponentsInChildren(typeof(Rigidbody));	// But since they're far away we can't assign them directly

			broken.transform.DetachChildren();	// Gets the boxes apart. We have the reference to all its components
			// Every piece takes the collision's relative velocity, not the item's own velocity.
			foreach (Rigidbody rb in rigidbodies)											// we need to assign their velocity post instantiation
				rb.velocity = relativeVelocity;
		}

		if (breakParticles)
			Instantiate(breakParticles, transform.position, transform.rotation);

		// Mark item as dead..
		Item item = (Item) GetComponent(typeof(Item));
		item.Destroy();

		// Runs after item.Destroy has unregistered this item, so the count already leaves it out.
		if (ItemManager.instance.CountPurchasable() == 0)	// List has been acquired already in item.Destroy()
			EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(76));
	}
}
