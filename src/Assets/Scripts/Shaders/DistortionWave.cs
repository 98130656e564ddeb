/*
 * Expanding distortion ring: each frame it grows and its _BumpAmt fades, and it destroys itself
 * after lifeTime seconds.
 */
using UnityEngine;

[System.Serializable]
public class DistortionWave : MonoBehaviour
{
	public float expandSpeed = 5;
	public float lifeTime = 1;
	public float distortionAmount = 10;
	
	private float lifeLeft = 1;

	public void Start()
	{
		Invoke("EndOfLife", lifeTime);
	}

	public void Update()
	{
		renderer.material.SetFloat("_BumpAmt", Mathf.Lerp(0, distortionAmount, lifeLeft));
		transform.localScale += new Vector3(expandSpeed, expandSpeed, expandSpeed) * Time.deltaTime;
		// Equals lifeLeft minus deltaTime/lifeTime, so it reaches 0 after lifeTime.
		lifeLeft = (lifeLeft * lifeTime - Time.deltaTime) / lifeTime;
	}
	
	public void EndOfLife()
	{
		Destroy(gameObject);
	}
}
