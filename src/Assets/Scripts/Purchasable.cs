/*
 * Marks an item as buyable at a cost and caches the required Item component on Start.
 */
using UnityEngine;

[RequireComponent(typeof(Item))]
[AddComponentMenu("Gameplay/Purchasable Item")]
public class Purchasable : MonoBehaviour {

	public int cost = 500;
	
	[HideInInspector]
	public Item item;
	
	public void Start () {
		item = (Item)GetComponent( typeof(Item) );
	}
}
