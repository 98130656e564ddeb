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
	public BaseCustomer customer = (BaseCustomer)null;
	private Item itemCopy = (Item)null;
	
	public	void Update()
	{
		if ((bool)customer) {
			UpdateHearts();
			transform.position = customer.transform.position + offset;
		}
		if ((bool)itemCopy) {
			itemCopy.transform.Rotate(new UnityEngine.Vector3(0, 70, 0) * UnityEngine.Time.deltaTime, UnityEngine.Space.World);
		}
	}
	
	public	void ShowItem(Item item)
	{
		if ((bool)itemCopy) {
			ClearItem();
		}
		itemCopy = (Item)UnityEngine.Object.Instantiate((UnityEngine.Object)item);
		itemCopy.activeInStore = (bool)false;
		itemCopy.transform.parent = (UnityEngine.Transform)null;
		itemCopy.rigidbody.isKinematic = true;
		itemCopy.rigidbody.detectCollisions = false;
		UnityEngine.Bounds itemSize;
		itemSize = (UnityEngine.Bounds)itemCopy.renderer.bounds;
		UnityEngine.Vector3 boundSize;
		boundSize = (UnityEngine.Vector3)itemSize.size;
		float maxSize;
		maxSize = (float)UnityEngine.Mathf.Max((float)boundSize.x, (float)UnityEngine.Mathf.Max((float)boundSize.y, (float)boundSize.z));
		itemCopy.transform.localScale = (UnityEngine.Vector3)((UnityEngine.Vector3)(itemCopy.transform.localScale * (0.65f / maxSize)));
		itemCopy.transform.parent = (UnityEngine.Transform)transform;
		itemCopy.transform.localPosition = new UnityEngine.Vector3((float)0, (float)0.25f, (float)0);
		itemCopy.transform.localRotation = UnityEngine.Quaternion.Euler((float)(35 * (int)-1), (float)0, (float)0);
		itemCopy.renderer.material.shader = UnityEngine.Shader.Find("Minotaur/Balloon Item");
	}
	
	public	void Destroy()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
	}
	
	public	void ClearItem()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)itemCopy.gameObject);
	}
	
	public	void BreakItem()
	{
		if ((bool)itemCopy.breakable) {
			itemCopy.breakable.Kill(UnityEngine.Vector3.zero);
		}
		else {
			UnityEngine.Object.Destroy((UnityEngine.Object)itemCopy.gameObject);
		}
	}
	
	private	void UpdateHearts()
	{
		float spread;
		float heartsAdjusted;
		spread = (float)((float)1 / (float)hearts.Length);
		heartsAdjusted = (float)((float)((BaseCustomer)customer).hearts - (float)0.2f);
		for (int heart = (int)0; heart < ((System.Array)hearts).Length; heart++) {
			if (heartsAdjusted > (float)heart * spread) {
				hearts[heart].material.mainTexture = (UnityEngine.Texture)heartFull;
			}
			else if (heartsAdjusted > (float)((float)heart * spread - spread / (float)2)) {
				hearts[heart].material.mainTexture = (UnityEngine.Texture)heartHalf;
			}
			else {
				hearts[heart].material.mainTexture = (UnityEngine.Texture)heartEmpty;
			}
		}
	}
	
	public void Main()
	{
	}
}
