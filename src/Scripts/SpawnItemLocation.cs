/*
 * Spawns at most one random prefab from the table at this location's pose and names it after the
 * location. The location is then destroyed whether or not anything spawned. The editor gizmo
 * outlines the first prefab's renderer bounds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Dynamic Spawning/Spawn Item Location")]
public class SpawnItemLocation : MonoBehaviour
{

	public GameObject[] spawnPrefabs;
	public EnumUpgradeLevel minimumLevel = 0;

	public void Spawn(float percent)
	{
		// Pick item from table

		GameObject prefab = spawnPrefabs[Random.Range(0, spawnPrefabs.Length)];
		// The roll passes when a value drawn from -1 to 1.1 falls below percent; at 0.5 that is
		// about 1.5 out of 2.1, roughly 71%.
		bool roll = Random.Range(-1f, 1.1f) < percent;

		// A percent of exactly 0 forces a spawn, and so does any prefab without a Purchasable
		// component.
		if (percent == 0)
			roll = true;

		if (prefab && !(Purchasable) prefab.GetComponent(typeof(Purchasable)))
			roll = true;


		if (roll && prefab)
		{
			GameObject item = (GameObject) Instantiate(prefab, transform.position, transform.rotation);
			item.name = gameObject.name;
		}

		Destroy(gameObject);
	}

	public void OnDrawGizmos()
	{
		if (spawnPrefabs.Length > 0 && spawnPrefabs[0])
		{
			Gizmos.color = Color.magenta;
			Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);

			Vector3 center = 0.25f * Vector3.up;
			Vector3 size = 0.5f * Vector3.one;

			if (spawnPrefabs[0].renderer) {
				Gizmos.color = Color.red;
				
				center = spawnPrefabs[0].renderer.bounds.center - spawnPrefabs[0].transform.position;
				size = spawnPrefabs[0].renderer.bounds.size;
			}

			Gizmos.DrawWireCube(center, size);
		}
	}
}
