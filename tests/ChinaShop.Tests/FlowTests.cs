// Menus and flow (jobs 8-13): title, animatic, upgrade store, day and week summaries, game summary,
// driven through the levels the start builds, with the portal stand-in answering.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the menu flow through the World and Host helpers. Each test first calls a World.To...
/// helper to reach the title, store or shop day, then clicks named controls and steps frames. It
/// then checks screen text, GameState, and the ScoreKeeper, RecordKeeper and profile singletons.
/// Waits go through World.Until, which polls a condition, some calls with a limit. The tests share
/// Game.instance and these singletons, so the money and day checks rely on the values a new game
/// starts with, such as the 25,000 total Job08 confirms after Play.
/// </summary>
public class FlowTests
{
	/// <summary>
	/// Read anew on each use, so it follows whichever GameState Game.instance holds after a level
	/// change or a reset.
	/// </summary>
	static GameState State { get { return Game.instance.state; } }

	/// <summary>
	/// Steps the host exactly n frames, one at a time; zero or a negative n steps none.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			Host.Frame();
	}

	// Lets the shop day's timer run out; the day summary comes up.
	static void PlayOutDay()
	{
		// Two waits in order: first the gameplay level must be loaded with a Minotaur present,
		// then the day summary must carry its week-to-date text. The 400 limit is far above the
		// other waits because the whole shop day's timer has to run down.
		World.Until(() => Application.loadedLevel == (int)Levels.GamePlay && Minotaur.instance);
		World.Until(() => Host.Find<GUIDaySummary>() != null && World.Shows("Week to Date"), 400);
	}

	[Fact]
	public void Job08_Title()
	{
		World.ToTitleAsGuest();
		Assert.True(World.Shows("Welcome, " + Evvivan.instance.profile.name + "!"));
		Assert.True(World.Shows("\"v1.0\""));
		SceneTitle title = Host.Find<SceneTitle>();
		// Rules and Credits each swap the title background texture and hide the welcome text, and
		// Back restores both. The frame after each click lets the screen redraw before the check.
		foreach (string screen in new[] { "Rules", "Credits" })
		{
			World.Click(screen + " (Title)");
			Host.Frame();
			Assert.Equal(screen + " Background", title.background.texture.name);
			Assert.False(World.Shows("Welcome"));
			World.Click("Back (Title)");
			Host.Frame();
			Assert.True(World.Shows("Welcome"));
			Assert.Equal("Title Background", title.background.texture.name);
		}

		// a game left over: later day, money, records
		State.day = 3;
		// Leftover score and records are set up before Play to show that starting a game resets
		// them: day back to 1, total to 25,000, and game-scope score and records to 0.
		ScoreKeeper.instance.ScoreEvent("sell", "Vase", 1500);
		RecordKeeper.instance.AddTo("Items Broken", 4);
		// Read before Play so the count can be checked to rise by exactly one.
		int played = Evvivan.instance.profile.GetInt("_games_played", 0);
		World.Click("Play (Title)");
		World.Until(() => Application.loadedLevel == (int)Levels.Animatic);
		Assert.Equal(1, State.day);
		Assert.Equal(25000, State.total);
		Assert.Equal(0, ScoreKeeper.instance.scoresGame.total);
		Assert.Equal(0, RecordKeeper.instance.GetValue("Items Broken", EnumRecordScope.Game));
		// gameLogID turns positive once the play log has been answered; the pageview line and the
		// profile count are checked only after that.
		World.Until(() => Evvivan.instance.gameLogID > 0, 2);
		Assert.True(World.Logged("EvvivanTrackPageview(/log/play/minotaur-china-shop"));
		Assert.Equal(played + 1, Evvivan.instance.profile.GetInt("_games_played", 0));
	}

	[Fact]
	public void Job09_Animatic()
	{
		World.ToTitleAsGuest();
		World.Click("Play (Title)");
		World.Until(() => Application.loadedLevel == (int)Levels.Animatic && World.Shows("For years the minotaur"));
		Assert.True(World.Shows("Continue (Summary)"));
		// Half a second into the first slide both tweens are part way, so alpha and x fall inside
		// the ranges below rather than at their ends.
		Host.Run(0.5f);
		GameObject slide = Host.FindObject("Slide(Clone)");
		Assert.NotNull(slide);
		float alpha = slide.renderer.material.color.a, x = slide.transform.position.x;
		Assert.InRange(alpha, 0.2f, 0.8f);   // fading in over a second
		Assert.InRange(x, -0.5f, 0f);       // moving from -0.5 to 0.5 over five
		// At 1.5 s the one-second fade has finished, so alpha is exactly 1, while the five-second
		// move is still advancing x.
		Host.Run(1);
		Assert.Equal(1f, slide.renderer.material.color.a);
		Assert.True(slide.transform.position.x > x);
		Assert.Equal("Slide Labyrinth", slide.renderer.material.mainTexture.name);
		World.Until(() => World.Shows("So he answered an ad"), 5);

		// A full mouse press and release skips the rest of the animatic. The store must then load
		// within a limit of 1, and the slide object leaves with the old level.
		Host.MouseButton(0, true);
		Host.Frame();
		Host.MouseButton(0, false);
		World.Until(() => Application.loadedLevel == (int)Levels.GameUpgrade, 1);
		Assert.Null(Host.FindObject("Slide(Clone)"));
	}

	[Fact]
	public void Job10_UpgradeStore()
	{
		World.ToStore();
		World.Until(() => World.Shows("BUYING MOVES") && World.Shows("$25,000"));
		Assert.True(World.Shows("Label \"5\""));          // days left
		Assert.Equal("Day Number 1", Host.Controls.Find(c => c.Image.StartsWith("Day Number")).Image);
		Assert.False(Host.Click("Play (Upgrades)"));      // locked under the hint
		Host.Click("d");                                  // drawn, but the hint holds the purchase
		Assert.DoesNotContain("MoveKick", State.upgrades.moves.ToArray());

		// OK dismisses the hint; after that, hovering the d key shows Kick's tooltip with its
		// name, text, price and buy prompt.
		World.Click("OK");
		Host.Frame();
		Assert.False(World.Shows("BUYING MOVES"));
		Host.Hover("d");
		Host.Frame();
		Assert.True(World.Shows("\"Kick\"") && World.Shows("Kick whatever is in front of you.") && World.Shows("$2,500") && World.Shows("[Click to Buy]"));
		World.Click("d");
		Host.Frame();
		Assert.Contains("MoveKick", State.upgrades.moves.ToArray());
		// 25,000 minus Kick's 2,500.
		Assert.Equal(22500, State.total);
		Assert.True(World.Shows("$22,500") && World.Shows("[You Own It!]"));
		World.Click("d");
		Assert.Equal(22500, State.total);                  // owned: not bought twice

		// The bought move becomes a MoveKick component on the minotaur once gameplay loads.
		World.Click("Play (Upgrades)");
		World.Until(() => Application.loadedLevel == (int)Levels.GamePlay && Minotaur.instance);
		Assert.NotNull(Minotaur.instance.GetComponent(typeof(MoveKick)));
	}

	[Fact]
	public void Job10_UpgradeCosts_SkippedLevels_TooPoor_Achievements()
	{
		World.ToStore();
		World.Click("OK");
		// Strength 0 -> 3: 2000 + 75% of 4000 and 7000
		Host.Hover("Strength-3");
		Host.Frame();
		// Worked price: 2,000 + 0.75 x 4,000 + 0.75 x 7,000 = 2,000 + 3,000 + 5,250 = 10,250,
		// which leaves 25,000 - 10,250 = 14,750.
		Assert.True(World.Shows("Strength Level 3") && World.Shows("$10,250") && World.Shows("Cooldowns 18% shorter"));
		World.Click("Strength-3");
		Assert.Equal(3, State.upgrades.strength);
		Assert.Equal(14750, State.total);
		// too poor for Strength 5 (11000 + 75% of 16000)
		Host.Hover("Strength-5");
		Host.Frame();
		// 11,000 + 0.75 x 16,000 = 23,000 is more than the 14,750 held, so the click below changes
		// neither the level nor the money.
		Assert.True(World.Shows("$23,000") && World.Shows("[Too Poor]"));
		Host.Click("Strength-5");
		Assert.Equal(3, State.upgrades.strength);
		Assert.Equal(14750, State.total);

		// a rich week: every stat to 5 and nine moves earn achievements 70 and 71
		ScoreKeeper.instance.ScoreEvent("initialstate", "loan", 300000);
		// The store spends State.total, so the loan scored on the ScoreKeeper is copied across
		// before buying.
		State.total = ScoreKeeper.instance.scoresGame.total;
		foreach (string stat in new[] { "Insurance", "China", "Strength", "Speed", "Advertising" })
			World.Click(stat + "-5");
		Assert.Equal(5, State.upgrades.advertising);
		foreach (string key in new[] { "d", "f", "q", "w", "e", "r" })
			World.Click(key);
		// After the five stats and six move keys, the move list holds eight entries and
		// achievement 71 is still unwon; z is the move that completes it.
		Assert.Equal(8, State.upgrades.moves.Count);
		Assert.False(EvvivanAchievements.instance.status.Contains(71));
		World.Click("z");
		// The achievements are confirmed through the portal, so the run gives its answer time to
		// arrive before status is read.
		Host.Run(0.5f);                                    // the portal answers the achievements
		Assert.Equal(1, EvvivanAchievements.instance.status[70]);
		Assert.Equal(1, EvvivanAchievements.instance.status[71]);
	}

	// Asks the portal stand-in for the player's profile: the game data it stored.
	static string StoredProfile()
	{
		using (var http = new System.Net.Http.HttpClient())
		{
			var form = new System.Net.Http.FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> { { "hash", Evvivan.instance.profile.hash } });
			// The profile hash goes as the only form field to the local server on World.Port.
			// Task.Run with .Result blocks until the body has been read, so the returned text is
			// complete.
			return System.Threading.Tasks.Task.Run(() => http.PostAsync("http://127.0.0.1:" + World.Port + "/__game/player_get_profile.php", form).Result.Content.ReadAsStringAsync()).Result;
		}
	}

	[Fact]
	public void Job11_DaySummary_FiveDaysThenWeek()
	{
		World.ToShopDay();
		PlayOutDay();
		Assert.True(World.Shows("Income") && World.Shows("Expenses") && World.Shows("Profit") && World.Shows("Day Notes:"));
		// nothing sold or broken: the loan, Steady Hands 3000, Closed for Business -1000
		Assert.True(World.Shows("\"Starting Cash\"") && World.Shows("\"$27,000\" [style summary_profitcost]") && World.Shows("\"$27,000\" [style summary_totalcost]"));
		Assert.True(World.Shows("Closed for Business") && World.Shows("Steady Hands"));
		Assert.True(World.Shows("Your first day is done. You made a profit today. ") && World.Shows("The stock is mostly in one piece. "));
		// Taken before continuing so State.yesterday can be checked to carry the finished day's
		// score into day 2.
		int score = State.score;
		World.Click("summary_continue");
		World.Until(() => Application.loadedLevel == (int)Levels.GameUpgrade);
		Assert.Equal(2, State.day);
		// The profile fetched back from the server must include this key once the first day has
		// ended.
		Assert.Contains("_games_played_sameversion", StoredProfile());
		Assert.Equal(score, State.yesterday);
		Assert.DoesNotContain("BUYING MOVES", Host.ScreenText());   // no hint after day 1
		// Days 2 to 5 each pass through the store and a played-out day. Only day 2 buys Strength
		// 3, so the equality holds only if the loss line shows on day 2 and on no other day: 2,000
		// - 10,250 = -8,250.
		for (int day = 2; day <= 5; day++)
		{
			if (day == 2)
				World.Click("Strength-3");                 // $10,250 against $2,000 of bonuses: a loss day
			World.Click("Play (Upgrades)");
			PlayOutDay();
			Assert.Equal(day == 2, World.Shows("\"-$8,250\" [style summary_profitcost]") && World.Shows("You lost money today. "));
			World.Click("summary_continue");
			// After day 5 no store follows. The week summary comes up instead, still on the
			// gameplay level with the day left at 5.
			if (day < 5)
				World.Until(() => Application.loadedLevel == (int)Levels.GameUpgrade && State.day == day + 1);
		}
		World.Until(() => World.Shows("button_playagain"));
		Assert.Equal((int)Levels.GamePlay, Application.loadedLevel);
		Assert.Equal(5, State.day);
		World.Click("button_title");
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome"));
	}

	[Fact]
	public void Job12_WeekSummary()
	{
		World.ToStore();
		World.Click("OK");
		State.day = 5;                                     // the last day of the week
		World.Click("Play (Upgrades)");
		PlayOutDay();
		// 0.6 s into the summary's fade-in. The two clicks check that a click while fading is
		// taken and that a repeated click doesn't open a second week summary.
		Host.Run(0.6f);
		World.Click("summary_continue");                   // while the summary still fades in
		Host.Frame();
		World.Click("summary_continue");                   // a second click: no second week
		// The leaderboard and guest note must show within 10, the day summary must be gone within
		// 3, and only one GUIWeekSummary may exist.
		World.Until(() => World.Shows("leaderboard_name_me") && World.Shows("You're playing as a guest"), 10);
		World.Until(() => Host.Find<GUIDaySummary>() == null, 3);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GUIWeekSummary)));
		int total = ScoreKeeper.instance.scoresGame.total;
		Assert.True(World.Shows("\"Expenses\" [style summary_redgrouptext]") && World.Shows("\"" + Helpers.FormatMoney(total) + "\" [style summary_profitcost]"));   // the loan counts
		Assert.True(World.Shows("Today") && World.Shows("All Time"));
		GuiControl me = Host.Controls.Find(c => c.Style == "leaderboard_score_me");
		Assert.Equal(total.ToString(), me.Text);            // the score the portal stored for this week
		Assert.Contains(Host.Controls, c => c.Style == "leaderboard_name_me" && c.Text == Evvivan.instance.profile.name);
		// A ranking such as 1st or 1,234th: digits with optional commas, then an ordinal suffix.
		Assert.Contains(Host.Controls, c => c.Style == "summary_notenumber" && System.Text.RegularExpressions.Regex.IsMatch(c.Text, "^[0-9,]+(st|nd|rd|th)$"));

		// Play again returns to the animatic with day 1 and score 0, and after one frame its
		// button no longer draws.
		World.Click("button_playagain");
		World.Until(() => Application.loadedLevel == (int)Levels.Animatic);
		Assert.Equal(1, State.day);
		Assert.Equal(0, ScoreKeeper.instance.scoresGame.total);
		Host.Frame();
		Assert.False(World.Shows("button_playagain"));
	}

	[Fact]
	public void Job13_GameSummary()
	{
		World.ToStore();
		World.Click("OK");
		World.Click("d");                                  // Kick, $2,500
		// The score is 25,000 - 2,500 + 3,000 = 25,500, of which 3,000 is bonuses, as the summary
		// shows below.
		ScoreKeeper.instance.Bonus("nobreaks");            // $3,000
		RecordKeeper.instance.AddTo("Items Sold", 2);
		// Opens the game summary straight from the store; its leaderboard line appears once the
		// portal answers.
		EvvivanGameSummary.Show("Thanks for playing!");
		World.Until(() => World.Shows("summary_line_label_me"), 10);
		Assert.True(World.Shows("Score:  25,500") && World.Shows("Bonuses:  3,000") && World.Shows("\"Steady Hands\""));
		Assert.True(World.Shows("Stats:") && World.Shows("Thanks for playing!") && World.Shows("Today") && World.Shows("All-Time"));
		// A value control must be followed immediately by the control naming its stat.
		Assert.Contains(Host.Controls, c => c.Style == "summary_line_value" && c.Text == "2" && Host.Controls[Host.Controls.IndexOf(c) + 1].Text == "Items Sold");
		Assert.Contains(Host.Controls, c => c.Style == "summary_line_score_me" && c.Text == "25500");
		Assert.Contains(Host.Controls, c => c.Style == "summary_line_label_me" && c.Text == Evvivan.instance.profile.name);

		// Play Again resets the score and drops Kick. The summary is then reopened without a
		// message to check that Back to Title closes it.
		World.Click("Play Again");
		World.Until(() => Application.loadedLevel == (int)Levels.Animatic);
		Assert.Equal(0, ScoreKeeper.instance.scoresGame.total);
		Assert.DoesNotContain("MoveKick", State.upgrades.moves.ToArray());
		EvvivanGameSummary.Show();
		World.Click("Back to Title");
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome"));
		Assert.Null(Host.Find<EvvivanGameSummary>());
	}
}
