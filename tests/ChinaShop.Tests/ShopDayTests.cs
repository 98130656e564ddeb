// The shop day (level 6): the minotaur and his moves, items, customers, rage and security, the day timer
// and HUD, and the scoring rules, driven through the host API on the levels the start builds.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test reaches the shop through ToShop, which boots the game anew. Tests that must not be
/// paused by the break or item hint set those flags to true after the start.
/// </summary>
public class ShopDayTests
{
	// The shop day with the given upgrades set as the store leaves them (hints of a first session unseen).
	static Minotaur ToShop(Action<PlayerUpgrades> upgrades = null)
	{
		// The chained assignment clears all three static hint flags before the boot, so each test
		// starts as a first session would, with the move, break and item hints still to show.
		SceneChinaShop.moveHintComplete = SceneChinaShop.breakHintComplete = SceneChinaShop.itemHintComplete = false;
		World.ToShopDay(upgrades);
		return Minotaur.instance;
	}

	/// <summary>
	/// Adds each name to the upgrades' move list in the given order; nothing here filters
	/// duplicates.
	/// </summary>
	static void Own(PlayerUpgrades u, params string[] moves) { foreach (string m in moves) u.moves.Add(m); }

	// Runs frames until done, pressing the keys every 0.1 s.
	static void Mash(Func<bool> done, float seconds, params string[] keys)
	{
		// done is checked before every round, so if it already holds no key is pressed; each round
		// presses every key once and then runs 0.1 s, so seconds 30 allows about 300 rounds.
		for (float t = 0; !done(); t += 0.1f)
		{
			// The check comes after done, so a condition met on the last allowed round still
			// passes.
			Assert.True(t < seconds, "mashing timed out");
			foreach (string k in keys) Host.Press(k);
			Host.Run(0.1f);
		}
	}

	/// <summary>
	/// Every loaded object of type T, cast from the untyped array that FindObjectsOfType returns.
	/// </summary>
	static T[] All<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	static float Record(string name, EnumRecordScope scope = EnumRecordScope.Level) { return RecordKeeper.instance.GetValue(name, scope); }
	/// <summary>
	/// First throws when no breakable carries that name, so it must be called while the item is
	/// still in the shop, before it is smashed.
	/// </summary>
	static Breakable Item(string name) { return All<Breakable>().First(b => b.item.itemName == name); }
	/// <summary>
	/// A hit on the back wall at speed 20 along z breaks an item, while Job15 shows that a -20 drop
	/// onto the floor leaves a plate whole.
	/// </summary>
	static void Smash(Breakable b) { Host.Collide(b.gameObject, Host.FindObject("Back Wall"), new Vector3(0, 0, 20)); }
	/// <summary>
	/// Points of the given type, such as "break", "sell" or "bonus", for the current level only.
	/// </summary>
	static int Points(string type) { return ScoreKeeper.instance.scoresLevel.GetScoreForType(type); }
	/// <summary>
	/// Keys pressed together while mashing; in Job14, a, w, e and r each start a move on their own.
	/// </summary>
	static readonly string[] Keys = { "a", "s", "d", "f", "q", "w", "e", "r" };

	[Fact]
	public void Job14_MinotaurAndMoves()
	{
		Minotaur m = ToShop(u => { u.strength = 5; Own(u, "MoveCharge", "MoveWhirlwind", "MoveSeismicStomp", "MoveDeepBreathing"); });
		// Four moves are added, so six means two more come with the minotaur's start.
		Assert.Equal(6, m.GetMoves().Length);
		Assert.True(World.Shows("Use the arrow keys to move."));
		Transform body = m.controls.transform;
		Host.Hold("up");
		Host.Run(1);
		Host.Release("up");
		// Holding up for one second must carry the body past z = 1.
		Assert.True(body.position.z > 1, "moved " + body.position);
		World.Until(() => !World.Shows("Moving Around"), 2);
		World.Until(() => World.Shows("Space triggers a random move."), 46);

		BaseMove hook = (BaseMove)m.GetComponent("MoveLeftHook");
		Host.Press("a");
		Host.Frame();
		// Cooldown and animation speed are read one frame after the press, before they change.
		Assert.Equal(0.7f, hook.cooldown, 3);
		Assert.True(m.animationTarget.IsPlaying("LeftHook"));
		Assert.Equal(1.2f, m.animationTarget["LeftHook"].speed, 3);
		Assert.Equal(1, Record("Moves Triggered"));
		Assert.True(World.Logged("sound: Grunt"));
		Host.Run(1);
		Assert.False(World.Shows("Space triggers"));
		Assert.True(RageManager.instance.minotaurRage > 0);

		Host.Press("w");
		Host.Run(0.6f);
		// While the w move runs the feet use the slide material; two seconds later the normal one
		// is back.
		Assert.Same(m.feetMaterialSlide, m.feet[0].material);
		Assert.Equal(2, m.muscles.pinBoost);
		Assert.True(body.rigidbody.velocity.z > 1);
		Host.Run(2);
		Assert.Same(m.feetMaterialNormal, m.feet[0].material);
		Host.Press("e");
		Host.Frame();
		Assert.Equal(2, m.muscles.jointBoost);
		Host.Run(1.1f);
		Assert.Equal(0, m.muscles.jointBoost);
		Host.Press("r");
		Host.Run(0.75f);
		Assert.NotNull(Host.Find<DistortionWave>());
		Assert.True(World.Logged("sound: Stomp"));

		// Space starts one random move, taking the count from four (a, w, e, r) to five.
		Host.Press("space");
		Host.Run(0.3f);
		Assert.Equal(5, Record("Moves Triggered"));
		Host.Run(1);
		float rage = RageManager.instance.minotaurRage;
		// Deep breathing must be off cooldown, or pressing x would not lower the rage.
		Assert.Equal(0, ((BaseMove)m.GetComponent("MoveDeepBreathing")).cooldown);
		Host.Press("x");
		Host.Run(0.5f);
		Assert.True(RageManager.instance.minotaurRage < rage, "deep breathing calms " + rage + " " + RageManager.instance.minotaurRage);
	}

	[Fact]
	public void Job15_Items()
	{
		ToShop();
		Host.Run(0.5f);
		// The names are sorted before comparing, so the scene's order does not matter.
		Assert.Equal(new[] { "Cabinet", "Crystal Bowl", "Plate", "Statue", "Teacup", "Teapot", "Vase", "Wine Glass" }, All<Breakable>().Select(b => b.item.itemName).OrderBy(n => n));
		// Seven of the eight items can be sold.
		Assert.Equal(7, ItemManager.instance.CountPurchasable());

		Breakable plate = Item("Plate");
		Host.Collide(plate.gameObject, Host.FindObject("Floor"), new Vector3(0, -20, 0));
		Host.Frame();
		// A destroyed object tests false in Unity, so this asserts the plate survived the floor
		// hit.
		Assert.True(plate);
		Smash(plate);
		Host.Frame();
		Assert.False(plate);
		Assert.Equal(2, All<Rigidbody>().Count(r => r.name == "Plate Shard"));
		Assert.Equal(1, Record("Items Broken"));
		Assert.Equal(-50, Points("break"));
		// The day starts with $25,000, so the first break leaves 24,950.
		Assert.Equal(25000 - 50, Game.instance.state.total);
		Assert.True(World.Logged("sound: Break China"));
		Host.Run(0.3f);
		Assert.True(World.Shows("TextMesh \"-$50\""));
		World.Until(() => World.Shows("Breaking Things"), 1);
		// The break hint pauses the game with time scale 0 until OK is clicked.
		Assert.Equal(0, Time.timeScale);
		World.Click("OK");
		World.Until(() => !World.Shows("Breaking Things"), 2);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Job16_Customers()
	{
		Minotaur m = ToShop();
		BaseCustomer c = null;
		// The lambda assigns c as it searches; a missing customer tests false, so c.desired is
		// read only once one exists.
		World.Until(() => (c = Host.Find<BaseCustomer>()) && c.desired, 20);
		Assert.Same(c, c.location.customer);
		Assert.Equal(c.location.transform.position, c.transform.position);
		World.Until(() => World.Shows("Fetching Items"), 1);
		Assert.NotNull(Host.Find<CustomerBalloon>());
		Assert.True(World.Logged("sound: Horsotaur Order"));
		float hearts = c.hearts;
		Host.Run(1);
		// One second of calm waiting costs 1/45 of a heart, about 0.022.
		Assert.Equal(1 / 45f, hearts - c.hearts, 3);

		Item wanted = c.desired.item;
		hearts = c.hearts;
		// Entering the pickup trigger with the minotaur's body grips the wanted item and gives the
		// customer more than 0.29 hearts.
		Host.Trigger(Host.Find<PickupTrigger>().gameObject, m.controls.gameObject);
		Host.Frame();
		Assert.NotNull(wanted.grip);
		Assert.True(c.hearts > hearts + 0.29f);
		World.Until(() => !World.Shows("Fetching Items"), 2);
		// Moves the body by the offset from the gripped item to the customer's spot, which carries
		// the item there for delivery.
		m.controls.transform.position += c.location.transform.position - wanted.transform.position;
		World.Until(() => Record("Items Sold") == 1, 1);
		Host.Frame();
		Assert.False(wanted);
		Assert.Equal(1, c.itemsPurchased);
		Assert.True(Points("sell") > 0);
		Assert.True(World.Logged("sound: Delivered"));
		// Ends when the customer has gone or wants another item.
		World.Until(() => !c || c.desired, 10);
	}

	[Fact]
	public void Job17_RageAndSecurity()
	{
		Minotaur m = ToShop(u => Own(u, "MoveKick", "MoveTopSmash", "MoveTipOver", "MoveCharge", "MoveWhirlwind", "MoveSeismicStomp", "MoveBristle"));
		SecurityManager security = Host.Find<SecurityManager>();
		// Set after the start so that smashing the vase further on does not pause the game with
		// the break hint.
		SceneChinaShop.breakHintComplete = true;
		LightingManager lights = Host.Find<LightingManager>();
		GameMusic music = Host.Find<GameMusic>();
		Host.Run(1);
		Assert.True(music.peaceful.volume > music.rageful.volume && lights.calmLight.intensity > lights.rageLight.intensity);
		Mash(() => RageManager.instance.minotaurRage > 0.55f, 30, Keys);
		// Rage must first pass 0.55 and then fall below 0.5 with no security call, so the later
		// check sees only the second rise.
		World.Until(() => RageManager.instance.minotaurRage < 0.5f, 20);
		Host.Run(4.5f);                                     // calm with no security called: nothing left, nothing survived
		Assert.False(World.Shows("Security"));
		Assert.Equal(0, Record("Survived Security Encounters"));
		Mash(() => RageManager.instance.minotaurRage > 0.7f, 30, Keys);
		Assert.True(music.rageful.volume > music.peaceful.volume && lights.rageLight.intensity > lights.calmLight.intensity);   // light and music follow rage (job 18)
		Smash(Item("Vase"));
		Host.Frame();
		Assert.True(Points("insurance") > 0);
		Assert.Equal(1, EvvivanAchievements.instance.status[74]);   // the first insured break: the portal is asked
		Mash(() => security.isTriggered, 10, Keys);
		Assert.True(World.Shows("TextMesh \"Security Called!\""));
		// Mashing continues until both shooters have arrived.
		Mash(() => All<SecurityShooter>().Length == 2, 5, Keys);
		Assert.Equal(1, Record("Security Encounters"));
		Dart dart = null;
		World.Until(() => (dart = All<Dart>().FirstOrDefault()) != null, 3);
		// Every dart in the scene has been counted as fired.
		Assert.Equal(All<Dart>().Length, Record("Arrows Fired"));
		// Hitting the pin with the dart's velocity reversed makes it stick through a joint.
		Host.Collide(dart.gameObject, m.pin.gameObject, -dart.rigidbody.velocity);
		Host.Frame();
		Assert.NotNull(dart.joint);
		Assert.Equal(1, Record("Arrows Connected"));
		// One stuck dart lowers the target strength from 1 to 0.9.
		Assert.Equal(0.9f, m.muscles.targetStrength, 3);
		Host.Run(0.5f);
		// z starts the owned bristle move, which sets the dart's joint to its bristle break force.
		Host.Press("z");
		Host.Run(0.4f);
		Assert.Equal(dart.breakForceBristle, dart.joint.breakForce, 3);
		Host.BreakJoint(dart.joint, 5);
		Host.Frame();
		Assert.Equal(1, Record("Arrows Disconnected"));
		// Breaking the joint removes the dart, so the target strength returns to 1.
		Assert.Equal(1f, m.muscles.targetStrength, 3);
		Assert.Empty(m.muscles.darts);
		World.Until(() => All<SecurityShooter>().Length == 0, 30);
		World.Until(() => Record("Survived Security Encounters") == 1, 5);
		Assert.True(Record("Security Survival") > 2);

	}

	[Fact]
	public void Job18_DayTimerAndHud()
	{
		Minotaur m = ToShop();
		Assert.True(World.Shows("Label \"Day 1\"") && World.Shows("\"$25,000\""));
		Host.Press("a");
		Host.Frame();
		Assert.True(World.Shows("<Move Darken>"));
		// The timer text is accepted with or without a leading zero; the day must reach its last
		// 29 seconds within 95 s.
		World.Until(() => World.Shows("Close in 0:29") || World.Shows("Close in 00:29"), 95);
		World.Until(() => World.Shows("Closed!"), 31);
		World.Until(() => Host.Find<GUIDaySummary>() != null, 60);
		// After closing, no customer is left in the shop.
		Assert.Equal(0, CustomerManager.instance.activeCustomers.length);
		Assert.True(m.killInput);
	}

	[Fact]
	public void Job19_ScoringRules()
	{
		ToShop();
		SceneChinaShop.breakHintComplete = true;
		Host.Run(0.5f);
		Smash(Item("Plate"));
		Host.Frame();
		Smash(Item("Teacup"));
		Host.Frame();
		DataScoreEvent[] breaks = ScoreKeeper.instance.scoresLevel.scoreEvents.Cast<DataScoreEvent>().Where(e => e.type == "break").ToArray();
		Assert.Equal(new[] { -50, -100 }, breaks.Select(e => e.points));   // magnified by the combo, then normalised to 50s
		Assert.Equal(new[] { 1, 2 }, breaks.Select(e => e.combo));
		ScoreCombo combo = (ScoreCombo)ScoreKeeper.instance.GetCombo("break");
		// Five seconds without a break let the break combo lapse to 0.
		Host.Run(5);
		Assert.Equal(0, combo.currentCombo);
		Assert.True(ScoreKeeper.instance.scoresLevel.CheckTotals());
		// The two breaks, -50 and -100, take 150 from the starting total.
		Assert.Equal(25000 - 150, Game.instance.state.total);
		foreach (EnumRecordScope scope in new[] { EnumRecordScope.Level, EnumRecordScope.Game, EnumRecordScope.Global })
			Assert.Equal(2, Record("Items Broken", scope));
		RecordKeeper.instance.Get("Security Survival").lowIsBetter = true;   // a best that is the lowest, from nothing yet
		// Save returns 3 for a new best and 0 otherwise: 40 is the first value, 50 is higher and
		// so worse, and 30 is lower and so a new best.
		Assert.Equal(3, RecordKeeper.instance.Save("Security Survival", 40));
		Assert.Equal(0, RecordKeeper.instance.Save("Security Survival", 50));
		Assert.Equal(3, RecordKeeper.instance.Save("Security Survival", 30));
		Assert.Equal(30f, Record("Security Survival", EnumRecordScope.Global));

		World.Until(() => Host.Find<GUIDaySummary>() != null, 150);
		Assert.Equal(-1000, Points("bonus"));   // nothing sold; things broken, so no "Steady Hands"
	}

	// Counts the messages a listener gets: minotaur deaths and customers' actions.
	class Ear : MonoBehaviour
	{
		/// <summary>
		/// Counts every minotaur-death message received.
		/// </summary>
		public int died;
		/// <summary>
		/// The action string of each customer message, in the order received.
		/// </summary>
		public System.Collections.Generic.List<string> actions = new System.Collections.Generic.List<string>();
		public void _MinotaurDied(MessageMinotaurDied msg) { died++; }
		public void _CustomerAction(MessageCustomerAction msg) { actions.Add(msg.action); }
	}

	static Ear Listen()
	{
		Ear ear = (Ear)new GameObject("Ear").AddComponent(typeof(Ear));
		// One listener takes both channels, so a single Ear sees deaths and customer actions.
		Messenger.instance.Listen("minotaur", ear);
		Messenger.instance.Listen("customer", ear);
		return ear;
	}

	[Fact]
	public void Rules_DartsBringHimDown()
	{
		Minotaur m = ToShop(u => Own(u, "MoveKick", "MoveTopSmash", "MoveTipOver", "MoveCharge", "MoveWhirlwind", "MoveSeismicStomp"));
		SceneChinaShop.breakHintComplete = SceneChinaShop.itemHintComplete = true;
		Ear ear = Listen();
		Mash(() => All<SecurityShooter>().Length == 2, 40, Keys);
		// each dart stuck while still flying at him; the last two together, so that he goes down with nine in him
		var tried = new System.Collections.Generic.HashSet<Dart>();
		Mash(() =>
		{
			// Only darts not yet tried and still flying toward the pin, where the dot product of
			// the offset with the velocity is positive, are used.
			Dart[] fresh = All<Dart>().Where(d => !tried.Contains(d) && Vector3.Dot(m.pin.transform.position - d.transform.position, d.rigidbody.velocity) > 0).ToArray();
			// Below seven stuck darts one fresh dart is enough; from seven on two are needed, so
			// that the eighth and ninth land together.
			if (fresh.Length >= (m.muscles.darts.Count < 7 ? 1 : 2))
				foreach (Dart d in fresh) { tried.Add(d); Host.Collide(d.gameObject, m.pin.gameObject, -d.rigidbody.velocity); }
			return m.muscles.darts.Count >= 9;
		}, 20, Keys);
		Assert.True(m.muscles.targetStrength < 0.1f);
		// He still counts as alive right after the ninth dart; alive reaches 0 only after the wait
		// further on.
		Assert.Equal(1f, m.alive);
		World.Until(() => ear.died == 1, 2);
		Assert.True(m.muscles.strength <= m.muscles.stunnedThreshold);
		Assert.NotEmpty(All<BaseCustomer>());
		// NotEmpty comes first because All passes trivially when no customer is left.
		Assert.All(All<BaseCustomer>(), c => Assert.True(c.leaving));
		Host.Frame();
		Assert.Empty(All<SecurityShooter>());
		World.Until(() => Host.Find<GUIDaySummary>() != null, 1);
		Assert.True(m.killInput);
		Host.Run(4.5f);   // past the security manager's check for survival
		Assert.Equal(0f, m.alive);
		Assert.Equal(1f, m.dead);
		Assert.True(World.Logged("sound: Day Complete Bad") && !World.Logged("sound: Day Complete Good"));
		Assert.Equal(1, ear.died);
		string[] bonuses = ScoreKeeper.instance.scoresLevel.scoreEvents.Cast<DataScoreEvent>().Where(e => e.type == "bonus").Select(e => e.variant).ToArray();
		Assert.Contains("dartdeath", bonuses);
		Assert.DoesNotContain("dartalive", bonuses);
		Assert.Equal(0, Record("Survived Security Encounters"));
	}

	[Fact]
	public void Rules_CustomerHearts()
	{
		ToShop(u => Own(u, "MoveKick", "MoveTopSmash", "MoveCharge", "MoveWhirlwind"));
		SceneChinaShop.breakHintComplete = SceneChinaShop.itemHintComplete = true;
		Ear ear = Listen();
		BaseCustomer c = null;
		World.Until(() => (c = Host.Find<BaseCustomer>()) && c.desired, 20);
		float hearts = c.hearts;
		Host.Frame();
		// The drain over one calm frame is the baseline for the enraged comparison.
		float calm = hearts - c.hearts;
		// The wait also needs a customer who still wants something and is not already leaving.
		Mash(() => RageManager.instance.minotaurRage > 0.5f && (c = All<BaseCustomer>().FirstOrDefault(x => x.desired && !x.leaving)), 40, Keys);
		hearts = c.hearts;
		Host.Frame();
		Assert.True(hearts - c.hearts > 4 * calm, "enraged drain " + (hearts - c.hearts) + " calm " + calm);

		// Smashing the item this customer wants drops their hearts to zero.
		Smash(Item(c.desired.item.itemName));
		Host.Frame();
		Assert.True(c.hearts <= 0);
		Assert.True(c.leaving);
		// Among all leave actions only one, LeaveAngry, has been heard so far.
		Assert.Equal(new[] { "LeaveAngry" }, ear.actions.Where(a => a.StartsWith("Leave")));
		Assert.True(World.Logged(" Angry"));

		foreach (Breakable b in All<Breakable>().Where(b => b.item.purchasable))
			Smash(b);
		Host.Frame();
		Assert.Equal(0, ItemManager.instance.CountPurchasable());
		BaseCustomer next = null;
		// The next customer leaves with no desired item, which gives the second LeaveAngry.
		World.Until(() => (next = All<BaseCustomer>().FirstOrDefault(x => x != c)) && next.leaving, 40);
		Assert.Null(next.desired);
		Assert.Equal(2, ear.actions.Count(a => a == "LeaveAngry"));
	}

	[Fact]
	public void Rules_RecordScopes_AcrossDays()
	{
		ToShop();
		SceneChinaShop.breakHintComplete = true;
		Host.Run(0.5f);
		Smash(Item("Plate"));
		World.Until(() => Host.Find<GUIDaySummary>() != null, 150);
		World.Click("summary_continue");
		// Continuing from the summary moves to the upgrade store of day 2.
		World.Until(() => Application.loadedLevel == (int)Levels.GameUpgrade && Game.instance.state.day == 2);
		Host.Frame();
		// Level scope starts anew each day, while game and global scope keep the plate.
		Assert.Equal(new[] { 0f, 1f, 1f }, new[] { EnumRecordScope.Level, EnumRecordScope.Game, EnumRecordScope.Global }.Select(s => Record("Items Broken", s)));
		EvvivanGameSummary.Show();
		World.Click("Play Again");
		// Play Again starts a new game, which clears game scope but leaves global scope at 1.
		World.Until(() => Application.loadedLevel == (int)Levels.Animatic);
		Assert.Equal(0, Record("Items Broken", EnumRecordScope.Game));
		Assert.Equal(1, Record("Items Broken", EnumRecordScope.Global));
	}
}
