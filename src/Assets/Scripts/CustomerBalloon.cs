/*
 * Floating display for one customer: each frame it follows the customer at offset, maps the
 * customer's hearts onto a row of heart renderers and spins a shrunken copy of the wanted item.
 * BaseCustomer creates it, sets customer and calls ShowItem, ClearItem, BreakItem and Destroy as
 * requests change.
 */
using UnityEngine;
#pragma warning disable 219
[System.Serializable]
[UnityEngine.AddComponentMenu("Gameplay/Customer Balloon")]
public class CustomerBalloon : UnityEngine.MonoBehaviour 
{
	public UnityEngine.Vector3 offset;
	public UnityEngine.Texture2D heartEmpty;
	public UnityEngine.Texture2D heartHalf;
	public UnityEngine.Texture2D heartFull;
	public UnityEngine.Renderer[] hearts;
	public BaseCustomer customer = null;
	private Item itemCopy = null;
	
	public	void Update()
	{
		if ((bool)customer) {
			UpdateHearts();
			transform.position = customer.transform.position + offset;
		}
		if ((bool)itemCopy) {
			// Spins the copy 70 degrees a second around world up.
			itemCopy.transform.Rotate(new UnityEngine.Vector3(0, 70, 0) * UnityEngine.Time.deltaTime, UnityEngine.Space.World);
		}
	}
	
	public	void ShowItem(Item item)
	{
		// Only one copy is shown at a time.
		if ((bool)itemCopy) {
			ClearItem();
		}
		itemCopy = (Item)UnityEngine.Object.Instantiate(item);
		itemCopy.activeInStore = false;
		itemCopy.transform.parent = null;
		// Kinematic with collisions off, so physics leaves the copy where it is placed.
		itemCopy.rigidbody.isKinematic = true;
		itemCopy.rigidbody.detectCollisions = false;
		UnityEngine.Bounds itemBounds;
		itemBounds = itemCopy.renderer.bounds;
		UnityEngine.Vector3 boundSize;
		boundSize = itemBounds.size;
		float maxSize;
		maxSize = UnityEngine.Mathf.Max(boundSize.x, UnityEngine.Mathf.Max(boundSize.y, boundSize.z));
		// Scales so the largest bound side becomes 0.65; a largest side of 1.3 halves the scale.
		itemCopy.transform.localScale = itemCopy.transform.localScale * (0.65f / maxSize);
		itemCopy.transform.parent = transform;
		itemCopy.transform.localPosition = new UnityEngine.Vector3(0, 0.25f, 0);
		itemCopy.transform.localRotation = UnityEngine.Quaternion.Euler(-35, 0, 0);
		itemCopy.renderer.material.shader = UnityEngine.Shader.Find("Minotaur/Balloon Item");
	}
	
	public	void Destroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public	void ClearItem()
	{
		UnityEngine.Object.Destroy(itemCopy.gameObject);
	}
	
	public	void BreakItem()
	{
		if ((bool)itemCopy.breakable) {
			itemCopy.breakable.Kill(UnityEngine.Vector3.zero);
		}
		else {
			UnityEngine.Object.Destroy(itemCopy.gameObject);
		}
	}
	
	private	void UpdateHearts()
	{
		float spread;
		float heartsAdjusted;
		// Hearts is shifted down by 0.2 first; with three renderers and hearts 0.8, the value 0.6
		// shows full, full, half.
		spread = 1 / (float)hearts.Length;
		heartsAdjusted = customer.hearts - 0.2f;
		for (int heart = 0; heart < hearts.Length; heart++) {
			if (heartsAdjusted > heart * spread) {
				hearts[heart].material.mainTexture = heartFull;
			}
			else if (heartsAdjusted > heart * spread - spread / 2) {
				hearts[heart].material.mainTexture = heartHalf;
			}
			else {
				hearts[heart].material.mainTexture = heartEmpty;
			}
		}
	}
	
	public void Main()
	{
	}
}
