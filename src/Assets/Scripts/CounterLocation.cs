/*
 * Marks a counter spot; customers walk to its position and turn to its rotation.
 */
using UnityEngine;
#pragma warning disable 219
[System.Serializable]
[UnityEngine.AddComponentMenu("Gameplay/Counter Location")]
public class CounterLocation : UnityEngine.MonoBehaviour 
{
	public BaseCustomer customer = null;
	
	public void Main()
	{
	}
}
