using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Dynamic Spawning/Spawn Manager")]
public class SpawnManager : MonoBehaviour
{
	public SpawnBlock[] blockPrefabs;
	Hashtable prefabsByType;

	public static SpawnManager instance;

	public void Awake()
	{
		if (instance != null)
			Destroy(gameObject);
		else
			instance = this;
	}

	/*
	 * Spawn Manager start
	 * Matches Spawn Blocks with their prefabs, and spawns item locations
	 */
	public IEnumerator Start()
	{
		// First organize blocks by type
		prefabsByType = new Hashtable();
		// Two passes: first one list per type, then each prefab added to its type's list.
		foreach (SpawnBlock prefab in blockPrefabs)
		{
			if (prefabsByType[prefab.type] == null)
				prefabsByType[prefab.type] = new ArrayList();
		}

		foreach (SpawnBlock prefab in blockPrefabs)
		{
			ArrayList items = (ArrayList) prefabsByType[prefab.type];
			items.Add(prefab);
		}

		/*
		 * Then, spawn active item blocks
		 * Pick one randomly; if multiple blocks have the same type, one needs to match current SpawnUpgradeLevel for this upgrade type
		 */
		UnityEngine.Object[] blocks = FindObjectsOfType(typeof(SpawnBlock));
		foreach (SpawnBlock block in blocks) {

			ArrayList typeItems = (ArrayList) prefabsByType[block.type];
			SpawnBlock item = null;

			// Pick an existing block that matches level, or pick nothing!
			int level = Game.instance.state.upgrades.china;


			// Shuffled so that when several prefabs match the level, the choice is random.
			Helpers.ShuffleArrayList(typeItems);
			foreach (SpawnBlock match in typeItems) {
			
				// Requires equality with the china upgrade level. If nothing matches, no block
				// spawns, but the placeholder is still destroyed.
				if (level == (int) match.minimumLevel) {
					item = match;
					break;
				}

			}

			if (item) {	// Spawn this item..

				// Items are spawned from the new instance, not the prefab.
				SpawnBlock spawnedItem = (SpawnBlock) Instantiate(item, block.transform.position, block.transform.rotation);
				spawnedItem.SpawnItems();
			}
			
			// Finally, destroy this Item block
			Destroy(block.gameObject);


		}

		// Waits a frame so the placeholders destroyed above are gone before MessageItemsSpawned is
		// created.
		yield return null;


		new MessageItemsSpawned();
		yield return null;
	}

}
