using UnityEngine;

[AddComponentMenu("Gameplay/Item Grip")]
public class ItemGrip : MonoBehaviour
{

	public Item item;
	public MinotaurGrip minotaurGrip;

	public void Drop()
	{
		if (!item) return;

		// Abandom item, recycle grip
		item.transform.parent = null;
		// Once unparented, the item is physical again.
		item.rigidbody.isKinematic = false;
		item.rigidbody.detectCollisions = true;

		// Find a match for this grip!
		item = null;
		// Returns this grip for reuse.
		minotaurGrip.AddGrip(this);
	}

	public void ItemDestroyed()
	{
		// Minotaur is holding this item. He has clutzy hands and dropped it

		minotaurGrip.AddGrip(this);
	}
}
