/*
 * Reads the upgrade percent at index 1 once and passes that same value to each child item
 * location, which then spawns and removes itself.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Dynamic Spawning/Spawn Block")]
public class SpawnBlock : MonoBehaviour
{

	public SpawnBlockType type;
	public EnumUpgradeLevel minimumLevel = 0;

	public void SpawnItems()
	{
		float china = Game.instance.state.upgrades.GetPercentByIndex(1);

		Component[] spawns = GetComponentsInChildren(typeof(SpawnItemLocation));
		foreach (SpawnItemLocation spawn in spawns)
			spawn.Spawn(china);
	}

}
