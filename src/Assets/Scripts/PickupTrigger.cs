/*
 * A pickup zone that follows its item on every physics step. When the minotaur enters it and can
 * grip, it grips the item, announces the pickup and destroys itself. Follow subtracts the item's
 * height from the capsule centre, so the capsule's world centre stays at (height − radius) / 2
 * however high the item is.
 */
using UnityEngine;

public class PickupTrigger : MonoBehaviour {
	
	Item item;
	bool collected = false;

	public void SetItem ( Item item ) {
		this.item = item;
		Follow();
	}
	
	public void FixedUpdate () {
		if ( item ) Follow();
	}
	
	public void Follow () {
		transform.position = new Vector3(item.transform.position.x,item.transform.position.y,item.transform.position.z);
		
		CapsuleCollider capsuleCollider = (CapsuleCollider) collider;
		
		float y = (capsuleCollider.height-capsuleCollider.radius)*0.5f - item.transform.position.y;
		Vector3 center = capsuleCollider.center;
		center.y = y;
		capsuleCollider.center = center;
	}
	
	public void OnTriggerEnter ( Collider col ) {
		if ( col.tag == "Minotaur" && !collected ) {
			if ( !Minotaur.instance.grip.CanGrip() ) return;
			
			ItemGrip itemGrip = Minotaur.instance.grip.GripItem( item );

			new MessageItemPickup( item, itemGrip );
			Destroy(gameObject);
			
			// Destroy takes effect only at the end of the frame, so this flag stops a second entry
			// in the same frame from gripping again.
			collected = true;
		}
	}
}
