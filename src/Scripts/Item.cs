using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Gameplay/Item")]
public class Item : MonoBehaviour
{
	public string itemName = "";
	
	[HideInInspector] public Breakable breakable;	// Not super useful
	[HideInInspector] public Purchasable purchasable;	// More useful

	[HideInInspector] public ItemGrip grip;				// Basically unnecessary
	[HideInInspector] public bool activeInStore = true;

	public void Awake()
	{
		breakable = (Breakable) GetComponent(typeof(Breakable));
		purchasable = (Purchasable) GetComponent(typeof(Purchasable));
	}

	/* Announce this to ItemManagers */
	public IEnumerator Start()
	{
		// Waits one frame so that activeInStore, if changed by other scripts in their Start this
		// frame, is read before registering.
		yield return null;

		if (activeInStore)
			ItemManager.instance.Register(this);

		yield return null;
	}

	/* Remove from items, remove him from view, notify grip (and log) about this */
	public void Destroy()
	{
		// The grip is told first, then the item is unregistered and destroyed.
		if (grip)
			grip.ItemDestroyed();

		ItemManager.instance.Unregister(this);
		// Calls Object.Destroy with the game object, not this method again.
		Destroy(gameObject);
	}
}
