/*
 * Runs the shop between days, where cash buys moves and five-level stat upgrades. Start opens a
 * new scoring level with ScoreKeeper, finds SetUpgrades and ListMoves in the scene, and builds
 * upgradeGUIData: for each upgrade name, five copies of the template holding each level's tooltip
 * text. OnGUI redraws the scaled 800×600 screen on every call: cash and day readouts, Play, the
 * move grid, the upgrade rows, then the tooltip. BuyMove and BuyUpgrade record the purchase in
 * state.upgrades and log a negative score event. UpdateScore then reloads cash from ScoreKeeper.
 * While locked, purchases return early, Play is only a label and no tooltip is drawn.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scenes/Upgrade")]
public class SceneUpgrade : MonoBehaviour
{
	public string[] movesOrder;
	public Texture2D moveNotFound;
	
	public Rect cashDisplayRect = new Rect(145, 70, 180, 30);
	public Rect totalDisplayRect = new Rect(530, 70, 175, 30);
	public Rect dayDisplayRect = new Rect(350, 62, 100, 50);
    public Rect daysRemainingDisplayRect = new Rect(670, 445, 15, 30);
	
	public Rect movesDisplayRect = new Rect(110, 160, 200, 270);
	public Rect upgradesDisplayRect = new Rect(550, 160, 140, 261);
	
	public Rect playButtonRect = new Rect(550, 480, 160, 40);
    public Rect tooltipDataRect = new Rect(110, 445, 400, 64);
	
	public Texture2D backgroundImage;
    public Texture2D[] dayNumberImages;
	
	public UpgradeGUIData[] movesDisplayData;
	public UpgradeGUIData upgradeGUIDataTemplate;
	/// <summary>
	/// Keyed by upgrade name; each value is an UpgradeGUIData[5], one entry per level, filled in
	/// Start.
	/// </summary>
	public Hashtable upgradeGUIData;
	
	public Color colorMoveAvailable = new Color(0.1f, 0.8f, 0.1f, 1);
	public Color colorMoveUnavailable = new Color(0.5f, 0.5f, 0.5f, 1);
	public Color colorMovePurchased = new Color(0.8f, 0.3f, 0.1f, 1);
	
	public Color[] statusColors;
	public string[] statusStrings;
	
	// Internal
	UpgradeGUIData highlightedUpgradeData = null;
	
	GameState state;
	SetUpgrades dataUpgrades;
	ListMoves listMoves;
	
	public bool locked = false;

	public void Start()
	{
		state = Game.instance.state;
		
		new MessageNewLevel ();
		Messenger.instance.Deliver();
		ScoreKeeper.instance.NewLevel();
		ScoreKeeper.instance.levelID = "day" + Game.instance.state.day;
		
		// Starting cash is credited only on day 1; UpdateScore then copies ScoreKeeper's totals
		// into state so the first frame shows the money.
		if( Game.instance.state.day == 1 ) ScoreKeeper.instance.ScoreEvent( "initialstate", "startingcash", 25000 );
        UpdateScore();

		dataUpgrades = (SetUpgrades)FindObjectOfType(typeof(SetUpgrades));
		if(!dataUpgrades) Debug.LogError("SceneUpgrade needs an instance of SetUpgrades!");
		
		listMoves = (ListMoves)FindObjectOfType(typeof(ListMoves));
		if(!listMoves) Debug.LogError("SceneUpgrade needs an instance of ListMoves!");
		
		// Copy upgradeGUIDataTemplate into upgradeGUIData
		upgradeGUIData = new Hashtable();
		
		for( int i=0; i<dataUpgrades.upgrades.Length; i++ )
		{
			UpgradeDetails ugp = dataUpgrades.upgrades[i];
			UpgradeGUIData[] data = new UpgradeGUIData[5];
			
			upgradeGUIData[ugp.name] = data;
			
			// Five levels are fixed, so every upgrade's levels array must hold at least five
			// entries.
			for( int j=0; j<5; j++ )
			{
				// Each level gets its own copy so its tooltip, cost and status don't overwrite the
				// template or other levels.
				data[j] = upgradeGUIDataTemplate.Copy();
				
				data[j].tooltipText = ugp.levels[j].text;
				
				// For j = 2 the name reads "<upgrade name> Level 3".
				data[j].name = ugp.name + " Level " + (j+1);
			}
		}

	}

	public void OnGUI()
	{
        // Layout is authored 800 wide; a 1024-pixel screen gives ratio 1.28 on both axes, scaled
        // around the top-left, so every Rect here is in 800×600 units.
        float ratio = Screen.width/800.0f;
        GUIUtility.ScaleAroundPivot(new Vector2(ratio, ratio), Vector2.zero);

		GUI.skin = Global.instance.defaultSkin;
		GUI.DrawTexture( new Rect(0, 0, 800, 600), backgroundImage );
		
		GUI.Label( cashDisplayRect, Helpers.FormatMoney( state.total ), "Money Label (Upgrades)" );
        // Indexed by day - 1, so day 1 uses element 0 and there must be an image for every day.
        GUI.DrawTexture(dayDisplayRect, dayNumberImages[state.day - 1]);
		GUI.Label( totalDisplayRect, Helpers.FormatMoney( state.yesterday ), "Money Label (Upgrades)" );
        // Today counts as remaining: with totalDays 10 on day 10 this shows "1".
        GUI.Label(daysRemainingDisplayRect, "" + (Game.instance.totalDays - state.day + 1), "Money Label (Upgrades)");

		if( Application.CanStreamedLevelBeLoaded( (int)Levels.GamePlay ) )
		{
			if( locked )
			{
				GUI.Label( playButtonRect, string.Empty, "Play (Upgrades)" );
			}
			else if( GUI.Button( playButtonRect, string.Empty, "Play (Upgrades)" ) )
			{
				Game.instance.SendMessage( "Upgrade_Play" );
                MusicManager.instance.StartCoroutine(MusicManager.instance.StopSong());
			}
		}
		else
		{
			Rect r = playButtonRect;
			r.x += 15;
			GUI.Label( r, string.Format( "Downloading...{0:0.0}%", Application.GetStreamProgressForLevel( (int)Levels.GamePlay ) * 100 ), "Loading" );
		}

		GUILayout.BeginArea( movesDisplayRect );
		GUIMoves();
		GUILayout.EndArea();
		
		GUILayout.BeginArea( upgradesDisplayRect );
		GUIUpgrades();
		GUILayout.EndArea();

		// Drawn after the buttons because it reads GUI.tooltip, which those buttons set with a
		// move key or "name-level" string.
		if( !locked ) DrawTooltip();
	}

	private void GUIMoves()
	{
		// c counts buttons to break rows of three; r shifts each button's pulse phase.
		int c = 0;
		int r = 0;
		
		GUILayout.BeginHorizontal();
		
		foreach( string move in movesOrder )
		{
			BaseMove bmove = listMoves.GetMoveForKey( move );
			UpgradeGUIData udata = UpgradeGUIData.FindGUIDataForKey( move, movesDisplayData );
			
			string moveClassName = string.Empty;
			
			if( bmove && udata != null )
			{
				udata.SetTooltipData( bmove.moveName, bmove.animationName, bmove.moveDescription, bmove.cost );
				// Ownership is stored under the move's runtime type name, not the movesOrder key.
				moveClassName = bmove.GetType().ToString();
					
				if( state.upgrades.moves.Contains( moveClassName ) )
				{
					GUI.color = colorMovePurchased;
					GUILayout.Button( new GUIContent( udata.iconUnavailable, move ), "Move Button (Upgrades)" );
					GUI.color = Color.white;
					
					udata.status = UpgradeStatus.Purchased;
				}
				else if( state.total >= bmove.cost )
				{
					GUI.color = colorMoveAvailable;
					// Sine remapped to 0..1 scales brightness between 0.93 and 1.1 at 3 rad/s,
					// each button lagging 0.2 rad. Multiplying also scales alpha, hence the reset
					// to 1 below.
					GUI.color *= Mathf.Lerp( 0.93f, 1.1f, ( Mathf.Sin( Time.time * 3 - r * 0.2f ) + 1 ) / 2 );
                    Color moveColor = GUI.color;
                    moveColor.a = 1;
                    GUI.color = moveColor;
					if( GUILayout.Button( new GUIContent( udata.iconAvailable, move ), "Move Button (Upgrades)" ) )
						BuyMove( moveClassName, bmove.cost );
					GUI.color = Color.white;
					
					udata.status = UpgradeStatus.Available;
				}
				else
				{
					GUI.color = colorMoveUnavailable;
					GUILayout.Button( new GUIContent( udata.iconUnavailable, move ), "Move Button (Upgrades)" );
					GUI.color = Color.white;
					
					udata.status = UpgradeStatus.Unavailable;
				}
			}
			else
			{
				GUILayout.Button( new GUIContent (moveNotFound, "Move Not Found"), "Move Button (Upgrades)" );
			}
			
			c++;
			
			// After every third button the row closes and another opens; seven moves give rows of
			// 3, 3 and 1.
			if( c % 3 == 0 ) 
			{
				GUILayout.EndHorizontal();
			 	GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
			}
			else
			{
			 	GUILayout.FlexibleSpace();
			}
			
			r++;
		}
		
		GUILayout.EndHorizontal();
	}
	
	private void GUIUpgrades()
	{
		int r = 0;
		
		for( int i=0; i<dataUpgrades.upgrades.Length; i++ )
		{
			UpgradeDetails ugp = dataUpgrades.upgrades[i];
			UpgradeGUIData[] ugdata = (UpgradeGUIData[])upgradeGUIData[ugp.name];
			
			// level counts purchased levels: buttons with index below it show as Purchased.
			int level = state.upgrades.GetByIndex( i );
			
			GUILayout.BeginHorizontal();
			
			int c = 0;
			
			for( int j=0; j<5; j++ )
			{
				r++;
				
				if( j >= level )
				{
					// Cost is cumulative: buying level j also buys every unowned level below it.
					// The next level is full price and those past it add 75% each, cast to int at
					// every step. With level 1 and costs 100, 200, 400: j=1 costs 200, j=2 costs
					// 200 + 300 = 500.
					c = (int)( c + ugp.levels[j].cost * ( j != level ? 0.75f : 1 ) );
				}
				
				UpgradeGUIData data = ugdata[j];
				
				data.tooltipKey = ugp.name + "-" + (j+1);
				data.cost = c;
		
				if( level > j )
				{
					GUI.color = Color.white;
					GUILayout.Button( new GUIContent( data.iconPurchased, ugp.name + "-" + (j+1) ), "Upgrade Button (Upgrades)" );
					data.status = UpgradeStatus.Purchased;
				}
				else if( state.total >= c )
				{
					GUI.color = Color.white;
					
					GUI.backgroundColor = Color.white;
					GUI.contentColor = Color.white;
					Color pulseColor = GUI.contentColor;
					// Alpha pulses between 0.3 and 0.7 at 4 rad/s, lagging 0.1 rad per button
					// counted across all rows.
					pulseColor.a *= Mathf.Lerp( 0.3f, 0.7f, ( Mathf.Sin( Time.time * 4 - r * 0.1f ) + 1 ) / 2 );
					GUI.contentColor = pulseColor;
	
					if( GUILayout.Button( new GUIContent( data.iconAvailable, ugp.name + "-" + (j+1) ), "Upgrade Button (Upgrades)" ) ) BuyUpgrade( i, j, c );

                    // Alpha goes back to 1 so widgets drawn later aren't faded.
                    pulseColor = GUI.contentColor;
                    pulseColor.a = 1;
                    GUI.contentColor = pulseColor;
					
					data.status = UpgradeStatus.Available;
				}
				else
				{
					GUI.contentColor = Color.white;
					GUI.color = Color.white;
					GUILayout.Button( new GUIContent( data.iconUnavailable, ugp.name + "-" + (j+1) ), "Upgrade Button (Upgrades)" );
					data.status = UpgradeStatus.Unavailable;
				}
				
				// Space goes only between buttons and between rows, not after the last.
				if( j != 4 ) GUILayout.FlexibleSpace();
			}
			
			GUILayout.EndHorizontal();
			
			if( i != dataUpgrades.upgrades.Length - 1 ) GUILayout.FlexibleSpace();
		}
	}
	
	private void BuyUpgrade( int stat, int level, int cost )
	{
		if( locked )
		{
			return;
		}
		
		// level here is the 0-based button index, so clicking index 2 sets the stat to 3 and skips
		// any levels in between at the summed price.
		state.upgrades.SetByIndex( stat, level + 1 );
        MenuSoundManager.instance.ChoirAhh();
		
		// The event name uses the 0-based index, and the cost is negated to deduct cash.
		ScoreKeeper.instance.ScoreEvent( "buystat", Game.instance.state.upgrades.GetNameByIndex(stat) + "-" + level, cost * -1 );

        UpdateScore();
		
		// Achievement 70 is checked after every upgrade and needs all five stats at level 5.
		if( state.upgrades.advertising == 5 && 
			state.upgrades.china == 5 && 
			state.upgrades.insurance == 5 && 
			state.upgrades.speed == 5 &&
			state.upgrades.strength == 5 ) EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(70));
	}
	
	private void BuyMove( string type, int cost )
	{
		if( locked )
		{
			return;
		}
		
		// An owned move is neither added nor charged again.
		if( state.upgrades.moves.Contains( type ) ) return;
		state.upgrades.moves.Add( type );
		
		// Achievement 71 triggers once nine or more moves are owned.
		if( state.upgrades.moves.Count >= 9 ) EvvivanAchievements.instance.StartCoroutine(EvvivanAchievements.instance.Did(71));
        MenuSoundManager.instance.ChoirAhh();
		
		ScoreKeeper.instance.ScoreEvent( "buymove", type, cost * -1 );
		
		UpdateScore();
	}
	
	private void UpdateScore()
	{
		// Cash is never lowered locally; after every purchase both values are reloaded from
		// ScoreKeeper's level and game totals.
		Game.instance.state.score = ScoreKeeper.instance.scoresLevel.total;
		Game.instance.state.total = ScoreKeeper.instance.scoresGame.total;
	}
	
	public void SetHighlightedUpgradeData()
	{
		/* Check movesDisplayData first */
		UpgradeGUIData upgradeData = UpgradeGUIData.FindGUIDataForKey( GUI.tooltip, movesDisplayData );
		
		if( upgradeData == null && GUI.tooltip != string.Empty )
		{
			// Upgrade tooltips look like "name-3"; the part before the first '-' is the Hashtable
			// key, and an unknown key yields null, not an exception.
			UpgradeGUIData[] ugd = (UpgradeGUIData[])upgradeGUIData[ GUI.tooltip.Split ("-"[0])[0] ];
		
			if( ugd != null )
			{
				upgradeData = UpgradeGUIData.FindGUIDataForKey( GUI.tooltip, ugd );
			}
		}
		
		highlightedUpgradeData = upgradeData;
	}
	
	public void DrawTooltip()
	{
		SetHighlightedUpgradeData();
		
		string headerText = string.Empty;
		string costText = string.Empty;
		string tooltipText = string.Empty;
		string upgradeName = string.Empty;
		string statusText = string.Empty;
		
		if( highlightedUpgradeData != null )
		{
			upgradeName = highlightedUpgradeData.name;
			tooltipText = highlightedUpgradeData.tooltipText;
			costText = Helpers.FormatMoney( highlightedUpgradeData.cost );
			
			// Both arrays are indexed by the UpgradeStatus value, so each needs an entry for every
			// status.
			statusText = statusStrings[(int)highlightedUpgradeData.status];
			GUI.contentColor = statusColors[(int)highlightedUpgradeData.status];
		}
		
		GUILayout.BeginArea( tooltipDataRect );
		
		GUILayout.BeginHorizontal();
		
		GUILayout.BeginVertical();
		
		GUILayout.Label( upgradeName, "Tooltip Header (Upgrade)" );
		GUILayout.Label( tooltipText, "Tooltip Text (Upgrade)" );
		
		GUILayout.BeginHorizontal();
		
		GUILayout.Label( costText, "Tooltip Cost (Upgrade)" );
		
		GUILayout.Label( statusText, "Tooltip Status (Upgrade)" );
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
		// The status color set above is cleared so later GUI draws in white.
		GUI.contentColor = Color.white;
	}
}
