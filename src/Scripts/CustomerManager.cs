/*
 * Runs customer arrivals as one shared instance. Start collects every counter location as the pool
 * of free spots, then SpawnCheck runs every three seconds after a one-second delay and may add one
 * customer from a random prefab. Each new customer takes a random free location out of
 * activeLocations, and RemoveCustomer gives that location back. Spawning stops once the day timer
 * warning arrives on the "game" channel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Array = UnityScript.Lang.Array;

[AddComponentMenu("Gameplay/Customer Manager")]
public class CustomerManager : MonoBehaviour
{
	public BaseCustomer[] prefabCustomers;
	public Array activeCustomers = new Array();

	public CounterLocation[] counterLocations;
	public Array activeLocations = new Array();

	bool isDayEnding = false;
	[HideInInspector] public int totalCustomers = 0;
	float timeSinceCustomer = 0;
	public float minimumVisitFrequency = 10;

	
	
	public static CustomerManager instance;
	

	public void Awake()
	{
		// A second manager destroys its own game object, so instance keeps pointing at the first
		// one.
		if (instance)
			Destroy(gameObject);
		else
			instance = this;
	}

	
	public void Start()
	{
		Array found = FindObjectsOfType(typeof(CounterLocation));
		counterLocations = (CounterLocation[]) found.ToBuiltin(typeof(CounterLocation));
		activeLocations = counterLocations;

		InvokeRepeating("SpawnCheck", 1, 3);

		Messenger.instance.Listen("game", this);
	}

	public void _DayTimerWarning(MessageDayTimerWarning msg)
	{
		isDayEnding = true;
	}

	public void SpawnCheck()
	{
		if (isDayEnding)
			return;

		if (RageManager.instance.minotaurRage > 0.2f)
			return;

		if (Minotaur.instance.alive < 0.2f)
			return;

		// The first customer of the game spawns with no further check; after that the advertising
		// upgrade sets the odds.
		if (totalCustomers == 0) {

			SpawnCustomer();
		
		}
		else {

			float advertising = Game.instance.state.upgrades.GetPercentByIndex(4);

			if (activeCustomers.length == 0) {

				if (timeSinceCustomer > minimumVisitFrequency)
					SpawnCustomer();
				else {

					// With an empty store and too short a wait, advertising 0 spawns only when the
					// roll lands at or below 0, about half the time, while 0.2 or more always
					// spawns.
					float need = Random.Range(-0.2f, 0.2f);
					if (advertising < need)
						return;

					SpawnCustomer();
				}
			}
			else if (activeCustomers.length == 1) {
			
				// With one customer present, advertising is the spawn chance for each check; with
				// two or more, no one spawns.
				if (advertising >= Random.Range(0f, 1f))
					SpawnCustomer();
			}
		}
	}

	public void SpawnCustomer()
	{
		GameObject spawnObject = GameObject.FindGameObjectWithTag("Customer Spawn");
		if (!spawnObject) {
		
			Debug.LogError("No Customer Spawn object found!");
			return;
		}
		Transform spawn = spawnObject.transform;

		totalCustomers += 1;

		BaseCustomer customer = (BaseCustomer) Instantiate(prefabCustomers[UnityEngine.Random.Range(0, prefabCustomers.Length)], spawn.position, spawn.rotation);

		AssignLocation(customer);

		activeCustomers.Add(customer);
	}
	
	public void RemoveCustomer(BaseCustomer customer)
	{
		activeCustomers.Remove(customer);

		activeLocations.Add(customer.location);
		customer.location.customer = null;

		// The wait timer restarts only when the store empties, so minimumVisitFrequency counts
		// from the last departure.
		if (activeCustomers.length == 0)
			timeSinceCustomer = 0;

		Destroy(customer.gameObject);
	}

	public void AssignLocation(BaseCustomer customer)
	{
		if (activeLocations.length == 0) {
		
			Debug.LogError("No location available for customer " + customer.name);
			return;
		}

		int roll = Random.Range(0, activeLocations.length);
		CounterLocation location = (CounterLocation) activeLocations[roll];

		activeLocations.RemoveAt(roll);
		
		
		location.customer = customer;
		customer.location = location;
	}

	public void Update()
	{
		timeSinceCustomer += Time.deltaTime;
	}

}
