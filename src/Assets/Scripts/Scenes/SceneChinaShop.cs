/*
 * Runs one day in the shop scene by spawning the minotaur at a random tagged spawn point with its
 * upgrade moves, showing one-time tutorial hints, and ending the day once. Start subscribes to
 * message channels, and the underscore methods take the matching message objects. The day ends
 * through DayComplete, which is reached from the debug key, from the minotaur's death, or from the
 * day timer, and the timer path first waits until no customers remain and security is not
 * triggered.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
[AddComponentMenu("Scenes/China Shop")]
public class SceneChinaShop : MonoBehaviour
{
	public Minotaur prefabMinotaur = null;
	
	public Animation prefabAnimation = null;
	
	public ListMoves listMoves = null;
	
	public GUIDaySummary dialogDaySummary = null;
	
	public BreakHint prefabBreakHint = null;
	
	public ItemHint prefabItemHint = null;
	
	public AttackHint prefabMoveHint = null;
	
	private bool isDayComplete = false;
	
	/// <summary>
	/// Set in Awake so that other code can reach the running scene.
	/// </summary>
	public static SceneChinaShop instance = null;
	
	public void Awake()
	{
		instance = this;
	}
	
	public void Start()
	{
		Messenger.instance.Listen("minotaur", this);
		Messenger.instance.Listen("game", this);
		Messenger.instance.Listen("item", this);
		Messenger.instance.Listen("customer", this);
		
		if ( Game.instance.state.day == 1 )
		{
			// Schedules a first-day move hint after 45 seconds, which is skipped if a move was
			// already triggered.
			Invoke("MoveHint", 45);
		}
		
		SpawnMinotaur();
	}
	
	public void Update()
	{
		if ( Global.instance.debug )
		{
			if ( UnityEngine.Input.GetKeyDown("o") )
			{
				DayComplete();
			}
		}
	}
	
	public void MoveHint()
	{
		if ( moveHintComplete )
		{
			return;
		}
		
		// Hints appear only while the profile's game count is at most 2, so a count of 3 skips
		// them.
		if ( Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) > 2 )
		{
			return;
		}
		
		moveHintComplete = true;
		
		UnityEngine.Object.Instantiate(prefabMoveHint);
	}
	
	public void _MoveTriggered(MessageMoveTriggered msg)
	{
		moveHintComplete = true;
	}
	
	/// <summary>
	/// This flag is static, so once the hint is shown it stays done on later days within the same
	/// run.
	/// </summary>
	public static bool breakHintComplete = false;
	
	public IEnumerator _ItemBroken(MessageItemBroken msg)
	{
		if ( !(breakHintComplete) )
		{
			if ( !(Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) > 2) )
			{
				breakHintComplete = true;
				
				yield return new WaitForSeconds(0.3F);
				
				UnityEngine.Object.Instantiate(prefabBreakHint);
			}
		}
	}
	
	public static bool itemHintComplete = false;
	
	public IEnumerator _CustomerAction(MessageCustomerAction msg)
	{
		if ( !(itemHintComplete) )
		{
			if ( !(Evvivan.instance.profile.GetInt("_games_played_sameversion", 0) > 2) )
			{
				if ( msg.action == "ItemSelect" )
				{
					itemHintComplete = true;
					
					yield return new WaitForSeconds(0.3F);
					
					UnityEngine.Object.Instantiate(prefabItemHint);
				}
			}
		}
	}
	
	public IEnumerator DayCompleteSoft()
	{
		CustomerManager cm = (CustomerManager) UnityEngine.Object.FindObjectOfType(typeof(CustomerManager));
		SecurityManager sm = (SecurityManager) UnityEngine.Object.FindObjectOfType(typeof(SecurityManager));
		bool safe = true;
		
		// Checks again every frame until both conditions clear, so the day waits for the customers
		// to leave and security to settle.
		while ( safe )
		{
			safe = false;
			if ( cm.activeCustomers.length > 0 )
			{
				safe = true;
			}
			
			if ( sm.isTriggered )
			{
				safe = true;
			}
			
			yield return null;
		}
		
		DayComplete();
	}
	
	public void _DayTimerFired()
	{
		StartCoroutine(DayCompleteSoft());
	}
	
	public static bool moveHintComplete = false;
	
	public IEnumerator _MinotaurDied(MessageMinotaurDied msg)
	{
		yield return new WaitForSeconds(0.3F);
		
		DayComplete();
	}
	
	public void DayComplete()
	{
		// This guard makes the summary appear only once, however many triggers fire.
		if ( !(isDayComplete) )
		{
			isDayComplete = true;
			
			new MessageDayComplete();
			
			Minotaur.instance.killInput = true;
			
			UnityEngine.Object.Instantiate(dialogDaySummary);
		}
	}
	
	private void SpawnMinotaur()
	{
		GameObject[] spawners = UnityEngine.GameObject.FindGameObjectsWithTag("Minotaur Spawn");
		// Random.Range with int bounds excludes the maximum, so any of the spawners can be picked.
		Transform spawnPoint = spawners[UnityEngine.Random.Range(0, spawners.Length)].transform;
		
		UnityEngine.Object.Instantiate(prefabAnimation, spawnPoint.position, spawnPoint.rotation);
		Minotaur m = (Minotaur) UnityEngine.Object.Instantiate(prefabMinotaur, spawnPoint.position, spawnPoint.rotation);
		
		foreach ( System.String mv in Game.instance.state.upgrades.moves )
		{
			listMoves.AddMove(mv, m);
		}
		
		new MessageMinotaurSpawned(m);
	}
}
