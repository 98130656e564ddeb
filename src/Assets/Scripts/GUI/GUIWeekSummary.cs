/*
 * Draws the end-of-game summary screen: a finance report, ranking, a leaderboard listing, and
 * buttons to play again or go to the title. Start fades the screen in, takes income and expense
 * display lists from the ScoreKeeper and picks random record notes. It then submits the score and
 * fetches the leaderboard only after that finishes, because the submission supplies the
 * leaderboardID that the fetch sends. OnGUI reads the rank and status fields every frame, so it
 * shows waiting text until the coroutines fill them in and error text once they hold -1.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class GUIWeekSummary : MonoBehaviour
{
	public Texture2D summaryFrame;
	public Rect textArea;
	public GUISkin skinSummary;
	public Texture2D medal;
	public Rect buttonRectPlay;
	public Rect buttonRectTitle;
	public string paragraphEnd;
	
	ScoreDisplayList listIncome;
	ScoreDisplayList listExpenses;
	
	Hashtable notes = new Hashtable();
	#region leaderboard
	float fade = 0;
	/// <summary>
	/// Both ranks stay 0 until SubmitLeaderboard finishes. OnGUI reads two zeros as still
	/// submitting and two positive values as ranks, and treats anything else, including the -1
	/// stored on failure, as a connection error.
	/// </summary>
	int rankToday = 0;
	int rankAllTime = 0;
	int leaderboardID = 0;
	/// <summary>
	/// The status is 0 while loading, 1 after a successful fetch and -1 on failure; OnGUI reads
	/// leaderboardEntries only when it is 1.
	/// </summary>
	int leaderboardStatus = 0;
	GUILeaderboardEntry[] leaderboardEntries;
	#endregion leaderboard
	
	public IEnumerator Start()
	{
		StartCoroutine(FadeIn());
		
		ScoreKeeper sk = (ScoreKeeper) FindObjectOfType(typeof(ScoreKeeper));
		// Without a ScoreKeeper the coroutine ends here, so no requests are sent and the ranking
		// keeps showing the submitting text.
		if(!sk)
		{
			Debug.LogError( "we need a scorekeeper", this );
			yield break;
		}
		
		listIncome = sk.scoresGame.GetTypesDisplay(ScoreTypeGroup.Income);
		listExpenses = sk.scoresGame.GetTypesDisplay(ScoreTypeGroup.Expense);
		
		CalculateNotes();
		
		// Waiting here matters: GetLeaderboard sends leaderboardID, and only SubmitLeaderboard
		// sets it.
		yield return StartCoroutine(SubmitLeaderboard());
		
		yield return StartCoroutine(GetLeaderboard());
		
		if(Evvivan.instance.profile.guest == true){ EvvivanLogin.Nag(); }
	}
	#region leaderboard
	public IEnumerator GetLeaderboard()
	{
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("leaderboardid",leaderboardID);
		yield return form.Submit("any_get_leaderboard");
		
		if(form.OK())
		{
			leaderboardStatus = 1;

			string[] responses = form.GetLines();
			UnityScript.Lang.Array entries = new UnityScript.Lang.Array();
			
			for(int i = 0; i < responses.Length; i++)
			{
				string line = responses[i];
				
				// Each reply line is split on tabs, and any line without exactly four fields is
				// skipped. Only the id is parsed to an int; rank, name and money stay strings that
				// are shown as they are.
				string[] pairs = line.Split("\t"[0]);
				
				if(pairs.Length != 4) continue;
				
				GUILeaderboardEntry entry = new GUILeaderboardEntry();
				
				entry.id = Helpers.ParseInt(pairs[0]);
				
				entry.rank = pairs[1];
				entry.name = pairs[2];
				entry.money = pairs[3];
				
				entries.Add(entry);
			}
			
			// ToBuiltin turns the untyped UnityScript array into the typed array that OnGUI loops
			// over.
			leaderboardEntries = (GUILeaderboardEntry[]) entries.ToBuiltin(typeof(GUILeaderboardEntry));
		}
		else
		{
			leaderboardStatus = -1;
		}
	}
	public IEnumerator SubmitLeaderboard()
	{
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("score",ScoreKeeper.instance.scoresGame.GetTotalSafe());
		form.AddField("records",RecordKeeper.instance.SerializeRecords());
		yield return form.Submit("any_new_leaderboard");
		
		if(form.OK())
		{
			rankToday = form.GetLineAsInt(1);
			rankAllTime = form.GetLineAsInt(2);
			leaderboardID = form.GetLineAsInt(3);
		}
		else
		{
			// With -1 in all three fields, OnGUI shows the connection error, and GetLeaderboard
			// still runs, sending -1 as the id.
			rankToday = -1;
			rankAllTime = -1;
			leaderboardID = -1;
		}
	}
	#endregion
	
	public void CalculateNotes()
	{
		// Shuffles a copy of the records and stores up to four of them, each under its name as its
		// game-scope string. With fewer than four records it takes them all, and a duplicate name
		// overwrites the earlier entry.
		int max = 4;
		int count = 0;
		
		ArrayList notePool = new ArrayList( RecordKeeper.instance.records );
		Helpers.ShuffleArrayList(notePool);
		
		foreach(DataRecord n in notePool)
		{
			notes[n.name] = n.GetString( EnumRecordScope.Game );
			if(++count >= max) break;
		}
	}
	
	
	public IEnumerator FadeIn()
	{
		while(fade < 1)
		{
			// Uses scaled game time and reaches full opacity after about 1.2 seconds.
			fade += Time.deltaTime / 1.2f;
			yield return null;
		}
		fade = 1;
		yield break;
	}
	
	public void OnGUI()
	{
		Color guiColor = GUI.color;
		guiColor.a = fade;
		GUI.color = guiColor;
		
		// Everything is drawn in an 800x600 space scaled uniformly by the screen width. On a
		// 1600-pixel-wide screen the scale is 2, so the frame covers 1600x1200 pixels.
		float aspectRatio = Screen.width / 800.0f;
		GUIUtility.ScaleAroundPivot(new Vector2(aspectRatio, aspectRatio), Vector2.zero);
		GUI.skin = Global.instance.defaultSkin;
		GUI.DrawTexture(new Rect(0,0,800,600), summaryFrame);
		
		GUI.skin = skinSummary;
		GUILayout.BeginArea(textArea);
		
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		
		
		//financial report
		GUILayout.Label( "Finances:", "summary_header");
		GUILayout.BeginHorizontal();
		
			GUILayout.BeginVertical();
				if( listIncome != null && listIncome.displays != null ) {
					for(int i = 0; i < listIncome.displays.Length; i++)
					{
						GUILayout.BeginHorizontal();
							// Each row is a button whose GUIContent tooltip is the display's text;
							// hovering it fills GUI.tooltip, which is drawn further down.
							GUILayout.Button(new GUIContent(listIncome.displays[i].score, listIncome.displays[i].text), "summary_linecost");
							GUILayout.Button(new GUIContent(listIncome.displays[i].name, listIncome.displays[i].text), "summary_linetext");
						GUILayout.EndHorizontal();
					}
				}
				GUILayout.Label(string.Empty, "summary_line");
				GUILayout.BeginHorizontal();
					GUILayout.Label(Helpers.FormatMoney( listIncome.total ), "summary_groupcost");
					GUILayout.Label("Income", "summary_grouptext");
				GUILayout.EndHorizontal();
				
				if( listExpenses != null && listExpenses.displays != null ) {
					for(int i = 0; i < listExpenses.displays.Length; i++)
					{
						GUILayout.BeginHorizontal();
							GUILayout.Button(new GUIContent(listExpenses.displays[i].score, listExpenses.displays[i].text), "summary_redlinecost");
							GUILayout.Button(new GUIContent(listExpenses.displays[i].name, listExpenses.displays[i].text), "summary_redlinetext");
						GUILayout.EndHorizontal();
					}
				}
				GUILayout.Label(string.Empty, "summary_line");
				GUILayout.BeginHorizontal();
					GUILayout.Label(Helpers.FormatMoney( listExpenses.total ), "summary_redgroupcost");
					GUILayout.Label("Expenses", "summary_redgrouptext");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
					// Profit adds the two totals with no subtraction, so any sign comes from the
					// expense total itself; for example, 500 and -200 show 300.
					GUILayout.Label(Helpers.FormatMoney( listIncome.total + listExpenses.total ), "summary_profitcost");
					GUILayout.Label("Profit", "summary_profittext");
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		//rank
		GUILayout.BeginVertical();
			GUILayout.Label( "Ranking:", "summary_header");
			if ( rankToday == 0 && rankAllTime == 0 )
			{
				GUILayout.Label( "Submitting score...");
			}
			else if ( rankToday > 0 && rankAllTime > 0 )
			{
				GUILayout.BeginHorizontal();
				// Shows the rank with thousands separators, followed by the suffix from
				// OrdinalSuffix; for example, 1234 becomes "1,234" plus that suffix.
				GUILayout.Label( string.Format("{0:#,0}{1}", rankToday, Helpers.OrdinalSuffix(rankToday)), "summary_notenumber");
				GUILayout.Label( "Today", "summary_notetext");
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.Label( string.Format("{0:#,0}{1}", rankAllTime, Helpers.OrdinalSuffix(rankAllTime)), "summary_notenumber");
				GUILayout.Label( "All Time", "summary_notetext");
				GUILayout.EndHorizontal();
			}
			else
			{
				GUILayout.Label( "Connection error.  Sorry!" );
			}
			
		GUILayout.EndVertical();
		
		//leaderboard
		GUILayout.BeginVertical();
			GUILayout.Label( "Leaderboards:", "summary_header");
			if ( leaderboardStatus == 1 )
			{
				for(int i = 0; i < leaderboardEntries.Length; i++)
				{
					// The row whose id matches the submitted leaderboardID uses the "_me" style
					// variants and shows the local profile name instead of the name from the
					// server.
					bool isPlayer = leaderboardID == leaderboardEntries[i].id;
					string suffix = isPlayer ? "_me" : string.Empty;
					GUILayout.BeginHorizontal();
						GUILayout.Label( leaderboardEntries[i].rank, "leaderboard_rank" + suffix  );
						GUILayout.Label( leaderboardEntries[i].money, "leaderboard_score" + suffix  );
						
						GUILayout.Label( isPlayer ? Evvivan.instance.profile.name : leaderboardEntries[i].name, "leaderboard_name" + suffix  );
					GUILayout.EndHorizontal();
				}
			}
			else if ( leaderboardStatus == 0 )
			{
				GUILayout.Label("Loading...");
			}
			else
			{
				GUILayout.Label("Connection error.  Sorry!");
			}
		GUILayout.EndVertical();

		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		
		//next steps
		GUILayout.BeginHorizontal();
		GUILayout.Label(medal, "summary_medal");
		GUILayout.Label(paragraphEnd, "summary_paragraph");
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		
		// The tooltip is read before EndArea, and the label is drawn outside the layout area so
		// that it is not clipped to textArea.
		string ttip = GUI.tooltip;
		
		GUILayout.EndArea();

		if(ttip != string.Empty)
		{
			// The mouse position is in screen pixels with y pointing up, so it is mapped into the
			// 800x600 space with y flipped. The 300-wide label is then centred horizontally on the
			// cursor, 30 units above it.
			float x = Input.mousePosition.x / Screen.width * 800;
			float y = (Screen.height - Input.mousePosition.y) / Screen.height * 600;
			GUI.Label(new Rect(x-150, y-30, 300,25), GUI.tooltip, "box");
		}
		
		
		
		// Both buttons sit at fixed rects in the scaled space, outside the layout area, and draw
		// only their skin style with no text.
		if(GUI.Button(buttonRectPlay, string.Empty, "button_playagain")) Game.instance.GameOver_PlayAgain();
		
		if(GUI.Button(buttonRectTitle, string.Empty, "button_title")) Game.instance.GameOver_Title();
		
		// Restores the default skin so that later GUI drawing does not start with skinSummary.
		GUI.skin = Global.instance.defaultSkin;
	}
}
