/*
 * Hands items to a fixed set of grip slots. Awake marks every grip in grips as free and points it
 * back at this component. GripItem takes the first free slot, links item and slot both ways,
 * parents the item there at zero offset and switches off its physics. AddGrip clears both links
 * and returns the slot to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Minotaur/Minotaur Grip")]
public class MinotaurGrip : MonoBehaviour {
	public ItemGrip[] grips;
	List<ItemGrip> free;
	public void Awake() {
		free = new List<ItemGrip>();
		foreach(ItemGrip grip in grips) {
			grip.minotaurGrip = this;
			free.Add(grip);
		}
	}
	public bool CanGrip() {
		return free.Count > 0;
	}
	public ItemGrip GripItem(Item item) {
		if(!CanGrip()) return null;
		ItemGrip grip = free[0];
		free.RemoveAt(0);
		grip.item = item;
		item.grip = grip;
		item.transform.parent = grip.transform;
		item.transform.localPosition = Vector3.zero;
		item.rigidbody.isKinematic = true;
		item.rigidbody.detectCollisions = false;
		return grip;
	}
	public void AddGrip(ItemGrip grip) {
		if(grip.item) grip.item.grip = null;
		grip.item = null;
		// The Contains check keeps a slot from being listed twice when it is returned more than
		// once.
		if(!free.Contains(grip)) free.Add(grip);
	}
}
