// The start's scenes: Scenes.Build(n) builds level n's objects in code with the plain data a scene
// would carry (what Unity's scene loading does); blank textures and silent clips stand in for art and sound.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Read only while a level is being built. Branding copies it into the Global component, and
	/// Shop decides on it whether to add DartDebug. A change after a level is built shows only in
	/// levels built later.
	/// </summary>
	public static bool debug;   // the Global object's Inspector value (the start's --debug)

	/// <summary>
	/// Must run before the first Host.LoadLevel, since it registers Build as the level loader.
	/// Program calls it that way: Install, then LoadLevel(0).
	/// </summary>
	public static void Install()
	{
		Host.LevelLoader = Build;
		// 1000 by 750 is the space every GUI Rect below is laid out in. Each one fits inside it:
		// the widest, the item hint at x 600 with width 380, ends at 980, and the lowest, the week
		// summary buttons at y 530 with height 45, end at 575.
		Host.SetScreen(1000, 750);
		// A path that is already set is kept. Only an empty one falls back to a fixed file in the
		// temp directory, so every run without a set path shares that one file.
		if (string.IsNullOrEmpty(Host.PrefsPath))
			Host.PrefsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "chinashop-prefs.txt");
	}

	/// <summary>
	/// Turns a level number into that level's objects. Host calls it through LevelLoader once
	/// Install has registered it.
	/// </summary>
	public static void Build(int level)
	{
		// The int is cast straight to Levels, and the switch has no default. A number that matches
		// no case, or a level with no case here, builds nothing and throws nothing.
		switch ((Levels)level)
		{
			case Levels.Branding: Branding(); break;
			case Levels.Login: Login(); break;
			case Levels.Title: Title(); break;
			case Levels.Animatic: Animatic(); break;
			case Levels.GameUpgrade: Upgrade(); break;
			case Levels.GamePlay: Shop(); break;
		}
	}

	// ---- level 0: logos, and the objects that live through every level

	static void Branding()
	{
		GameObject global = Obj("Global");
		Global g = Add<Global>(global);
		g.defaultSkin = Skin("Default Skin");
		g.gameVersion = "v1.0";
		g.build = EnumBuildTarget.Evvivan;
		// Copied once, when level 0 is built, so the Global object keeps the --debug value the run
		// started with.
		g.debug = debug;
		Add<DebugWatch>(global);

		Add<Game>(Obj("Game"));
		GameObject evvivan = Obj("Evvivan");
		// Add returns the new component, so a field can be set on the same line as the object is
		// made.
		Add<Evvivan>(evvivan).evvivanSkin = Skin("Evvivan Skin");
		Add<EvvivanCookies>(evvivan);
		Add<EvvivanAchievements>(Obj("Evvivan Achievements"));
		Add<Messenger>(Obj("Messenger"));
		Add<Protected>(Obj("Protected"));

		ScoreKeeper keeper = Add<ScoreKeeper>(Obj("Score Keeper"));
		keeper.defaultFormat = ScoreDisplayFormat.Money;
		// The combo types "sell", "insurance" and "break" are also types in the descriptions
		// below. Each combo has a matching text.
		keeper.combos = new ScoreCombo[] { Combo("sell", "Sale"), Combo("insurance", "Insurance"), Combo("break", "Breakage") };
		keeper.descriptions = new ScoreText[] {
			Text("initialstate", "Starting Cash", "What the bank lent you for the week"),
			Text("buystat", "Upgrades", "Stat levels bought in the store"),
			Text("buymove", "Moves", "Moves bought in the store"),
			Text("sell", "Sales", "Items sold to customers"),
			Text("insurance", "Rage Insurance", "Breakage paid out while enraged"),
			Text("break", "Breakage", "Items broken while calm"),
			Text("bonus", "Bonuses", "Bonuses at the end of the day"),
		};
		// Points are signed. "bailout" gives 0, and "nosells" at -1000 is the only bonus that
		// takes money away.
		keeper.bonuses = new DataScoreBonus[] {
			Bonus("bailout", "Bailout", "The bank covered your debts", 0),
			Bonus("break-1", "Bull Market", "Broke more than 50 items", 2000),
			Bonus("break-2", "Bull in a China Shop", "Broke more than 100 items", 5000),
			Bonus("nobreaks", "Steady Hands", "Broke nothing all day", 3000),
			Bonus("sell-1", "Salesman", "Sold more than 5 items", 2000),
			Bonus("sell-2", "Salesman of the Year", "Sold more than 10 items", 5000),
			Bonus("nosells", "Closed for Business", "Sold nothing all day", -1000),
			Bonus("dartalive", "Pincushion", "Stood with 5 darts in you", 3000),
			Bonus("dartdeath", "Tranquilized", "Went down with 5 darts in you", 1000),
			Bonus("securityflirt", "Security Flirt", "Called security more than 3 times", 2500),
		};

		RecordKeeper records = Add<RecordKeeper>(Obj("Record Keeper"));
		// Record defaults to EnumRecordType.Int. "Security Survival" is the only record given
		// Time.
		records.records = new DataRecord[] {
			Record("Moves Triggered"), Record("Items Broken"), Record("Items Sold"), Record("Customers Served"),
			Record("Security Encounters"), Record("Survived Security Encounters"), Record("Security Survival", EnumRecordType.Time),
			Record("Arrows Fired"), Record("Arrows Connected"), Record("Arrows Disconnected"),
			Record("Max Item Sale Combo"), Record("Max Insurance Combo"),
		};

		PrefabsChinaShop prefabs = Add<PrefabsChinaShop>(Obj("Prefabs China Shop"));
		GameObject pickup = Obj("Pickup Trigger");
		// The trigger capsule is 4 tall with radius 0.75. Its height is more than twice the radius
		// (1.5), so it has a straight middle between the round ends.
		CapsuleCollider capsule = Add<CapsuleCollider>(pickup);
		capsule.isTrigger = true;
		capsule.radius = 0.75f;
		capsule.height = 4;
		// The collider is set up before Persistent, and PickupTrigger is then added to the object
		// Persistent returns. That keeps the PickupTrigger on the object that is kept across
		// levels.
		prefabs.pickupTrigger = Add<PickupTrigger>(Persistent(pickup));
		// Each template built below goes through Persistent, so these prefab fields keep pointing
		// at live objects after later levels load.
		prefabs.customerBallon = Balloon();
		prefabs.textGood = Popup("Text Good", new Color(0.2f, 0.9f, 0.2f, 1));
		prefabs.textBad = Popup("Text Bad", new Color(0.9f, 0.2f, 0.2f, 1));
		prefabs.textNeutral = Popup("Text Neutral", Color.white);
		prefabs.guiWeekSummary = WeekSummary();

		MenuSoundManager menu = Add<MenuSoundManager>(Obj("Menu Sounds"));
		Add<AudioSource>(menu.gameObject);
		// Clips takes the length first, then any number of names. "Title Button 1" and "Title
		// Button 2" both come out 0.4 s long.
		menu.titleButton = Clips(0.4f, "Title Button 1", "Title Button 2");
		menu.titleButton2 = Clips(1.5f, "Title Play Gong");
		menu.buyUpgrade = Clips(0.6f, "Buy Upgrade");
		menu.choirAhh = Clips(1.2f, "Choir Ahh 1", "Choir Ahh 2");

		SceneLogos logos = Add<SceneLogos>(Obj("Logos"));
		// Picture makes its own GameObject for each logo, apart from the Logos object.
		logos.logoPartner = Picture("Partner Logo", Tex("Partner Logo"));
		logos.logoFlashbang = Picture("Flashbang Logo", Tex("Flashbang Logo"));
		logos.fadeFlashbangLogo = true;
		logos.validUrls = new string[] { "portal.example" };
	}

	/// <summary>
	/// The balloon rides 2.6 above its owner and carries three heart renderers.
	/// </summary>
	static CustomerBalloon Balloon()
	{
		GameObject go = Obj("Customer Balloon");
		CustomerBalloon balloon = Add<CustomerBalloon>(go);
		balloon.offset = new Vector3(0, 2.6f, 0);
		Add<CameraFacingBillboard>(go);
		balloon.heartEmpty = Tex("Heart Empty");
		balloon.heartHalf = Tex("Heart Half");
		balloon.heartFull = Tex("Heart Full");
		balloon.hearts = new Renderer[3];
		// The x offset is i * 0.3 - 0.3, so the hearts sit at -0.3, 0 and 0.3, centred on the
		// balloon.
		for (int i = 0; i < 3; i++)
			balloon.hearts[i] = Look(Obj("Heart " + (i + 1), go, new Vector3(i * 0.3f - 0.3f, 0, 0)), "Heart");
		Persistent(go);
		return balloon;
	}

	/// <summary>
	/// Each popup's curves run over 1.5 s. Scale stays at 1, fade goes from 1 to 0, and the Y move
	/// goes from 0 to 1. At 0.75 s it is half faded and half a unit up.
	/// </summary>
	static TextMeshPop Popup(string name, Color color)
	{
		GameObject go = Obj(name);
		// Look returns the renderer, so the popup's colour is set on its fresh material and stays
		// apart from the other popups.
		Look(go, name).material.color = color;
		TextMeshPop pop = Add<TextMeshPop>(go);
		pop.textMesh = Add<TextMesh>(go);
		Add<CameraFacingBillboard>(go);
		pop.curveScale = AnimationCurve.Linear(0, 1, 1.5f, 1);
		pop.curveFade = AnimationCurve.Linear(0, 1, 1.5f, 0);
		pop.curveMoveY = AnimationCurve.Linear(0, 0, 1.5f, 1);
		Persistent(go);
		return pop;
	}

	/// <summary>
	/// The two buttons share y 530. Play spans x 440 to 590 and Title spans 600 to 750, leaving a
	/// 10-pixel gap between them.
	/// </summary>
	static GUIWeekSummary WeekSummary()
	{
		GUIWeekSummary week = Add<GUIWeekSummary>(Obj("Week Summary"));
		week.summaryFrame = Tex("Week Summary Frame");
		week.textArea = new Rect(70, 120, 660, 400);
		week.skinSummary = Skin("Summary Skin");
		week.medal = Tex("Medal");
		week.buttonRectPlay = new Rect(440, 530, 150, 45);
		week.buttonRectTitle = new Rect(600, 530, 150, 45);
		week.paragraphEnd = "The week is over and the books are closed. Play again to beat your profits!";
		Persistent(week.gameObject);
		return week;
	}

	// ---- level 1: login

	static void Login()
	{
		// The login scene holds one object. The logo is its own GUITexture object, made by
		// Picture.
		Add<EvvivanLogin>(Obj("Login")).logo = Picture("Evvivan Logo", Tex("Evvivan Logo"));
	}

	// ---- level 3: title

	static void Title()
	{
		// The title music holds two clips, 90 s and 120 s long.
		MusicManager music = Add<MusicManager>(Obj("Music"));
		Add<AudioSource>(music.gameObject);
		music.song = new AudioClip[] { Clip("Title Song", 90), Clip("Menu Song", 120) };

		SceneTitle title = Add<SceneTitle>(Obj("Title"));
		title.titleSkin = Skin("Title Skin");
		title.backgroundTitle = Tex("Title Background");
		title.backgroundRules = Tex("Rules Background");
		title.backgroundStory = Tex("Story Background");
		title.backgroundCredits = Tex("Credits Background");
		// The background starts on backgroundTitle. It is the same Texture2D object, not a second
		// texture of the same name.
		title.background = Picture("Background", title.backgroundTitle);
		// The gradient object has no parent and sits at z 5.
		title.effects = Obj("Title Gradient", null, new Vector3(0, 0, 5));
		Add<TitleMoveGradient>(title.effects);
	}

	// ---- level 4: animatic

	static void Animatic()
	{
		// Slides are made from slidePrefab, the object Host.Prefab returns for a plain "Slide"
		// object with a renderer.
		SceneAnimatic animatic = Add<SceneAnimatic>(Obj("Animatic"));
		animatic.fadeTime = 1;
		animatic.captionSkin = Skin("Caption Skin");
		GameObject slide = Obj("Slide");
		Look(slide, "Slide");
		animatic.slidePrefab = Host.Prefab(slide);
		animatic.slides = new AnimaticSlide[] {
			Slide("Slide Labyrinth", "For years the minotaur guarded the labyrinth. Nobody ever came.", 600),
			Slide("Slide Want Ad", "So he answered an ad: a china shop, for sale, cheap.", 600),
			Slide("Slide Loan", "The bank lent him $25,000 and one week to turn a profit.", 600),
			Slide("Slide Shop", "How hard could it be?", 600),
		};
		// The skip handler lives on its own object and shares the "Title Skin" name, but it gets a
		// new GUISkin object.
		Add<SceneAnimaticSimple>(Obj("Animatic Skip")).titleSkin = Skin("Title Skin");
	}

	/// <summary>
	/// Each slide is shown for 5 s. It pans from x -0.5 to 0.5 at depth 10 and grows 10% in scale:
	/// 10 by 7.5 becomes 11 by 8.25. Both sizes keep the 4:3 shape of the 1000 by 750 screen.
	/// </summary>
	static AnimaticSlide Slide(string image, string caption, float captionPosition)
	{
		AnimaticSlide s = new AnimaticSlide();
		s.image = Tex(image);
		s.caption = caption;
		s.captionPosition = captionPosition;
		s.visibleTime = 5;
		s.initialPosition = new Vector3(-0.5f, 0, 10);
		s.endingPosition = new Vector3(0.5f, 0, 10);
		s.initialScale = new Vector3(10, 7.5f, 1);
		s.endingScale = new Vector3(11, 8.25f, 1);
		return s;
	}

	// ---- level 5: the upgrade store

	static readonly string[] moveKeys = { "a", "s", "d", "f", "q", "w", "e", "r", "z", "x" };

	/// <summary>
	/// The store reads its moves by index. moveKeys, moveNames, moveTypes, moveTexts, moveCosts,
	/// moveCooldowns and moveDurations each have 10 entries, and entry i of each belongs to the
	/// same move. Adding a move means adding to all of them.
	/// </summary>
	static void Upgrade()
	{
		SceneUpgrade store = Add<SceneUpgrade>(Obj("Upgrade Store"));
		// The store gets the moveKeys array itself, not a copy.
		store.movesOrder = moveKeys;
		store.moveNotFound = Tex("Move Not Found");
		store.backgroundImage = Tex("Store Background");
		// Texs numbers from 1, giving "Day Number 1" to "Day Number 5".
		store.dayNumberImages = Texs("Day Number", 5);
		store.movesDisplayData = new UpgradeGUIData[moveKeys.Length];
		for (int i = 0; i < moveKeys.Length; i++)
		{
			UpgradeGUIData d = new UpgradeGUIData();
			d.tooltipKey = moveKeys[i];
			// The icon names come from the move name. Entry 0 gets "Left Hook Icon", "Left Hook
			// Icon Grey" and "Left Hook Icon Owned".
			d.iconAvailable = Tex(moveNames[i] + " Icon");
			d.iconUnavailable = Tex(moveNames[i] + " Icon Grey");
			d.iconPurchased = Tex(moveNames[i] + " Icon Owned");
			store.movesDisplayData[i] = d;
		}
		// These three orb textures go to both the template and StoreHint, so the hint shows the
		// same texture objects as the store.
		Texture2D orbAvailable = Tex("Orb Available"), orbUnavailable = Tex("Orb Unavailable"), orbPurchased = Tex("Orb Purchased");
		store.upgradeGUIDataTemplate = new UpgradeGUIData();
		store.upgradeGUIDataTemplate.iconAvailable = orbAvailable;
		store.upgradeGUIDataTemplate.iconUnavailable = orbUnavailable;
		store.upgradeGUIDataTemplate.iconPurchased = orbPurchased;
		// The colours are read from the store's own fields as they stand right after Add. Both
		// arrays are in the same order: available, unavailable, purchased.
		store.statusColors = new Color[] { store.colorMoveAvailable, store.colorMoveUnavailable, store.colorMovePurchased };
		store.statusStrings = new string[] { "[Click to Buy]", "[Too Poor]", "[You Own It!]" };

		SetUpgrades data = Add<SetUpgrades>(Obj("Upgrades"));
		// Stat reads texts[0] to texts[4]. Every call here passes five level texts; fewer would
		// throw IndexOutOfRangeException.
		data.upgrades = new UpgradeDetails[] {
			Stat("Insurance", "Rage insurance pays more for breakage, security waits longer.", "Pays 7% more when enraged", "Pays 14% more when enraged", "Pays 21% more when enraged", "Pays 28% more when enraged", "Pays 35% more when enraged"),
			Stat("China", "Finer china in the shop: more items, worth more.", "More stock on the shelves", "Better stock", "Fine porcelain", "Antiques", "Priceless heirlooms"),
			Stat("Strength", "Moves cool down faster and hit harder.", "Cooldowns 6% shorter", "Cooldowns 12% shorter", "Cooldowns 18% shorter", "Cooldowns 24% shorter", "Cooldowns 30% shorter"),
			Stat("Speed", "Walk and turn faster.", "10% faster", "20% faster", "30% faster", "40% faster", "50% faster"),
			Stat("Advertising", "More customers, more patient, buying more.", "A sign in the window", "Flyers", "Radio spots", "Billboards", "Television"),
		};
		// The returned ListMoves is not kept here. The Moves object it builds still stays in the
		// level.
		Moves();

		StoreHint hint = Add<StoreHint>(Obj("Store Hint"));
		hint.rect = new Rect(300, 150, 400, 420);
		hint.skin = Skin("Hint Skin");
		hint.orbAvailable = orbAvailable;
		hint.orbUnavailable = orbUnavailable;
		hint.orbPurchased = orbPurchased;
		hint.scene = store;

		UpgradeMusicPlayer music = Add<UpgradeMusicPlayer>(Obj("Upgrade Music"));
		Add<AudioSource>(music.gameObject);
		music.song = Clip("Store Song", 60);
	}

	static UpgradeDetails Stat(string name, string description, params string[] texts)
	{
		// Each level costs more than the last, by steps of 2000, 3000, 4000 and 5000. Buying all
		// five levels of one stat costs 40000.
		int[] costs = { 2000, 4000, 7000, 11000, 16000 };
		UpgradeDetails u = new UpgradeDetails();
		u.name = name;
		u.description = description;
		u.levels = new UpgradeLevel[5];
		for (int i = 0; i < 5; i++)
		{
			u.levels[i] = new UpgradeLevel();
			u.levels[i].cost = costs[i];
			u.levels[i].text = texts[i];
		}
		return u;
	}

	// Every move with its key, store data and animation (one ListMoves in the store and in the shop).
	static readonly string[] moveNames = { "Left Hook", "Right Hook", "Kick", "Top Smash", "Tip Over", "Charge", "Whirlwind", "Seismic Stomp", "Bristle", "Deep Breathing" };
	/// <summary>
	/// These types are in the same order as moveNames. AddComponent is given each type in turn, and
	/// the result is cast to BaseMove.
	/// </summary>
	static readonly Type[] moveTypes = { typeof(MoveLeftHook), typeof(MoveRightHook), typeof(MoveKick), typeof(MoveTopSmash), typeof(MoveTipOver),
		typeof(MoveCharge), typeof(MoveWhirlwind), typeof(MoveSeismicStomp), typeof(MoveBristle), typeof(MoveDeepBreathing) };
	static readonly string[] moveTexts = {
		"A sweeping punch to the left.", "A sweeping punch to the right.", "Kick whatever is in front of you.",
		"Bring both fists down on the shelf in front.", "Shoulder a whole shelf over.", "Lower the horns and charge forward.",
		"Spin with arms out; stronger while spinning.", "Stomp the floor: everything nearby jumps.",
		"Flex your hide to shake security darts off.", "Count to ten: a little calmer, quietly." };
	/// <summary>
	/// Costs of the moves, by the same index. Seismic Stomp costs most at 12500, and both hooks
	/// cost least at 1000.
	/// </summary>
	static readonly int[] moveCosts = { 1000, 1000, 2500, 4000, 5000, 7500, 10000, 12500, 6000, 3000 };
	static readonly float[] moveCooldowns = { 1, 1, 1.5f, 2.5f, 3, 4, 5, 6, 5, 10 };
	/// <summary>
	/// Only Charge (1.2), Whirlwind (1) and Bristle (1.8) get a nonzero duration.
	/// </summary>
	static readonly float[] moveDurations = { 0, 0, 0, 0, 0, 1.2f, 1, 0, 1.8f, 0 };

	/// <summary>
	/// Both Upgrade and Shop call this, so each of those levels builds its own fresh ListMoves. A
	/// type in moveTypes that does not derive from BaseMove would throw InvalidCastException at the
	/// cast.
	/// </summary>
	static ListMoves Moves()
	{
		ListMoves list = Add<ListMoves>(Obj("Moves"));
		for (int i = 0; i < moveTypes.Length; i++)
		{
			BaseMove m = (BaseMove)list.gameObject.AddComponent(moveTypes[i]);
			m.moveName = moveNames[i];
			m.moveDescription = moveTexts[i];
			m.cost = moveCosts[i];
			m.icon = Tex(moveNames[i] + " Icon");
			m.key = moveKeys[i];
			// Removing spaces gives "LeftHook" from "Left Hook". Rig names its clips the same way,
			// so each move finds its clip.
			m.animationName = moveNames[i].Replace(" ", "");
			m.cooldownTime = moveCooldowns[i];
			// i < 8 covers Left Hook through Seismic Stomp. Bristle and Deep Breathing are the two
			// that do not scale with the strength stat.
			m.scaleWithStrengthStat = i < 8;
			m.duration = moveDurations[i];
		}
		return list;
	}

	// ---- level 6: the shop day

	static void Shop()
	{
		// Builds the shop day. Templates come first, then the managers, HUD, sound, lights,
		// cameras and hints, then the floor plan the managers use.
		SceneChinaShop scene = Add<SceneChinaShop>(Obj("China Shop"));
		scene.prefabAnimation = Rig();
		scene.prefabMinotaur = Minotaur();
		scene.listMoves = Moves();
		// Set after Moves() returns, because the ListMoves has to exist first.
		scene.listMoves.prefabSeismicStomp = Stomp();
		scene.dialogDaySummary = DaySummary();
		scene.prefabBreakHint = Add<BreakHint>(Obj("Break Hint"));
		scene.prefabBreakHint.skin = Skin("Hint Skin");
		scene.prefabBreakHint.rect = new Rect(300, 180, 400, 330);
		scene.prefabItemHint = Add<ItemHint>(Obj("Item Hint"));
		scene.prefabItemHint.skin = Skin("Hint Skin");
		scene.prefabItemHint.rect = new Rect(600, 40, 380, 130);
		scene.prefabMoveHint = Add<AttackHint>(Obj("Attack Hint"));
		scene.prefabMoveHint.skin = Skin("Hint Skin");
		scene.prefabMoveHint.rect = new Rect(600, 40, 380, 130);
		// The return values are dropped. The scene keeps the component references taken from these
		// same objects before the calls.
		Host.Prefab(scene.prefabBreakHint.gameObject);
		Host.Prefab(scene.prefabItemHint.gameObject);
		Host.Prefab(scene.prefabMoveHint.gameObject);

		Add<ItemManager>(Obj("Item Manager"));
		Add<CustomerManager>(Obj("Customer Manager")).prefabCustomers = new BaseCustomer[] { Customer("Horsotaur"), Customer("Pegasusotaur"), Customer("Unicornotaur") };
		Add<SpawnManager>(Obj("Spawn Manager")).blockPrefabs = Blocks();
		Add<RageManager>(Obj("Rage Manager"));
		SecurityManager security = Add<SecurityManager>(Obj("Security Manager"));
		// tempSpawn is the transform of the object Guard gets back from Host.Prefab. The two posts
		// stand either side of the middle, at x -2 and 2, 1.8 up, at z 9.
		security.tempSpawn = Guard().transform;
		security.tempLocations = new Transform[] { Obj("Security Post 1", null, new Vector3(-2, 1.8f, 9)).transform, Obj("Security Post 2", null, new Vector3(2, 1.8f, 9)).transform };
		Add<ScoreManager>(Obj("Score Manager"));
		Add<DayTimer>(Obj("Day Timer"));

		GameObject hud = Obj("HUD");
		Add<GUIDayProfits>(hud).profitsHUDTexture = Tex("Profits HUD");
		GUIMoves moves = Add<GUIMoves>(hud);
		moves.textureDarken = Tex("Move Darken");
		moves.textureMeter = Tex("Move Meter");

		GameMusic music = Add<GameMusic>(Obj("Game Music"));
		Add<AudioSource>(music.gameObject);
		// Each track is its own child object with a looping AudioSource that does not start on its
		// own.
		music.peaceful = Loop(Obj("Peaceful Music", music.gameObject, Vector3.zero), Clip("Shop Peaceful", 120));
		music.rageful = Loop(Obj("Rageful Music", music.gameObject, Vector3.zero), Clip("Shop Rageful", 120));
		music.levelCompleteGood = Clip("Day Complete Good", 4);
		music.levelCompleteBad = Clip("Day Complete Bad", 4);

		GameObject sounds = Obj("Game Sounds");
		SoundPlayer player = Add<SoundPlayer>(sounds);
		player.defaultAudioSource = Add<AudioSource>(sounds);
		player.sounds = SoundEvents();
		Add<GameSounds>(sounds).player = player;

		LightingManager lights = Add<LightingManager>(Obj("Lighting"));
		// Lamp puts each light at (0, 6, 0). The rage light is brighter, at 1.2 against 1.
		lights.calmLight = Lamp("Calm Light", lights.gameObject, 1);
		lights.calmShadowLight = Lamp("Calm Shadow Light", lights.gameObject, 1);
		lights.rageLight = Lamp("Rage Light", lights.gameObject, 1.2f);
		lights.windowMaterial = Mat("Shop Window");

		GameObject cam = Obj("Main Camera", null, new Vector3(0, 9, -9));
		// The "MainCamera" tag is what Unity's Camera.main finds.
		cam.tag = "MainCamera";
		Add<Camera>(cam);
		PostProcessing post = Add<PostProcessing>(cam);
		post.glowEffect = post.screenBlurEffect = post.textureBlendEffect = true;
		Add<CameraStateMachine>(cam);
		// The gameplay view sits at (0, 9, -9) and is pitched 45 degrees down. Its line of sight
		// drops 9 while it moves 9 forward, so it meets the floor at the origin, where the
		// minotaur spawns.
		GameObject view = Obj("Gameplay Camera", null, new Vector3(0, 9, -9));
		view.transform.rotation = Quaternion.Euler(45, 0, 0);
		Add<MainGameplayCamera>(view).stateName = "Gameplay";

		MovementHint moveHint = Add<MovementHint>(Obj("Movement Hint"));
		moveHint.skin = Skin("Hint Skin");
		moveHint.rect = new Rect(600, 40, 380, 80);
		GameObject debug = Obj("Debug");
		Add<DebugStats>(debug);
		Add<Tune>(debug);
		if (Scenes.debug)
		{
			DartDebug darts = Add<DartDebug>(debug);   // right click: a dart at what the mouse points at
			// The dart comes from the guard's SecurityShooter, so the debug darts are the same
			// template the guards fire. A mask of -1 has every bit set, so all layers are hit.
			darts.prefabDart = ((SecurityShooter)security.tempSpawn.GetComponent(typeof(SecurityShooter))).prefabDart;
			darts.mask = -1;
		}

		// the floor plan: spawn points, counters, item blocks
		GameObject floor = Obj("Floor", null, Vector3.zero);
		floor.tag = "Can't Break Items";
		// The floor is centred at the origin and spans x -10 to 10 and z -13 to 13. The customer
		// spawn (z 12) and exit (z 13) lie on its far end. The back wall at z -8 runs from 0 to 4
		// high.
		Add<BoxCollider>(floor).size = new Vector3(20, 0.1f, 26);
		Add<BoxCollider>(Obj("Back Wall", null, new Vector3(0, 2, -8))).size = new Vector3(20, 4, 0.2f);
		Obj("Minotaur Spawn", null, Vector3.zero).tag = "Minotaur Spawn";
		Obj("Customer Spawn", null, new Vector3(0, 0, 12)).tag = "Customer Spawn";
		Obj("Customer Exit", null, new Vector3(0, 0, 13)).tag = "Customer Exit";
		// The counters sit at x -3, 0 and 3 along z 6. Turning them 180 degrees about Y makes each
		// one face -z, toward the middle of the shop.
		for (int i = 0; i < 3; i++)
		{
			GameObject counter = Obj("Counter " + (i + 1), null, new Vector3(i * 3 - 3, 0, 6));
			counter.transform.rotation = Quaternion.Euler(0, 180, 0);
			Add<CounterLocation>(counter);
		}
		// One block is placed for each block type.
		Add<SpawnBlock>(Obj("Shelf Block", null, new Vector3(-3, 0, -1))).type = SpawnBlockType.LargeRectangle;
		Add<SpawnBlock>(Obj("Table Block", null, new Vector3(3, 0, -1))).type = SpawnBlockType.LargeSquare;
		Add<SpawnBlock>(Obj("Pedestal Block", null, new Vector3(0, 0, -4))).type = SpawnBlockType.SmallSquare;
	}

	// The animation rig the body mimics (tagged "Minotaur Animation", its CenterRoot mirrors the ragdoll).
	static readonly string[] boneNames = { "Hips", "Hips/Head", "Hips/ArmL", "Hips/ArmR", "Hips/LegL", "Hips/LegL/FootL", "Hips/LegR", "Hips/LegR/FootR" };
	/// <summary>
	/// World positions, one for each entry in boneNames and in the same order. The Hips at height
	/// 1.1 match the body's height in Minotaur.
	/// </summary>
	static readonly Vector3[] bonePositions = { new Vector3(0, 1.1f, 0), new Vector3(0, 2.1f, 0.2f), new Vector3(-0.6f, 1.6f, 0), new Vector3(0.6f, 1.6f, 0),
		new Vector3(-0.3f, 0.6f, 0), new Vector3(-0.3f, 0.1f, 0.1f), new Vector3(0.3f, 0.6f, 0), new Vector3(0.3f, 0.1f, 0.1f) };

	/// <summary>
	/// The rig gets 11 clips of 1.5 s each: "idle" plus the ten move names with spaces removed. It
	/// also gets a CenterRoot with the bone hierarchy, and the rig is passed to Host.Prefab.
	/// </summary>
	static Animation Rig()
	{
		GameObject rig = Obj("Minotaur Animation");
		rig.tag = "Minotaur Animation";
		string[] clips = new string[moveNames.Length + 1];
		clips[0] = "idle";
		for (int i = 0; i < moveNames.Length; i++)
			clips[i + 1] = moveNames[i].Replace(" ", "");
		Animation anim = Anim(rig, 1.5f, clips);
		GameObject root = Obj("CenterRoot", rig, Vector3.zero);
		for (int i = 0; i < boneNames.Length; i++)
		{
			// For "Hips/LegL/FootL" the last slash gives the parent path "Hips/LegL" and the name
			// "FootL". Each parent must come earlier in boneNames so that Find can reach it, and
			// in boneNames it does.
			int slash = boneNames[i].LastIndexOf('/');
			Transform parent = slash < 0 ? root.transform : root.transform.Find(boneNames[i].Substring(0, slash));
			Obj(boneNames[i].Substring(slash + 1), parent.gameObject, bonePositions[i]);
		}
		Host.Prefab(rig);
		return anim;
	}

	// The minotaur: a body the arrow keys drive, a ragdoll (pin, bones, feet, hands) that mimics the rig.
	static Minotaur Minotaur()
	{
		GameObject go = Obj("Minotaur");
		Minotaur m = Add<Minotaur>(go);
		m.muscles = Add<MinotaurMuscles>(go);
		m.grip = Add<MinotaurGrip>(go);
		m.moves = Add<MinotaurMoves>(go);
		Add<GenericMoveTrigger>(go);
		m.feetMaterialNormal = new PhysicMaterial();
		m.feetMaterialNormal.name = "Feet Normal";
		m.feetMaterialSlide = new PhysicMaterial();
		m.feetMaterialSlide.name = "Feet Slide";

		GameObject body = Obj("Body", go, new Vector3(0, 1.1f, 0));
		body.tag = "Minotaur";
		body.transform.rotation = Quaternion.Euler(90, 0, 0);   // its up is the facing
		Add<Rigidbody>(body);
		Add<CapsuleCollider>(body);
		m.controls = Add<MinotaurControls>(body);
		GameObject ragdoll = Obj("Ragdoll", body, Vector3.zero);
		// The ragdoll is given its own rotation so that it does not inherit the body's 90-degree
		// turn. Each bone does the same below.
		ragdoll.transform.rotation = Quaternion.identity;
		m.muscles.pose = Add<MimicPose>(ragdoll);

		Rigidbody[] bones = new Rigidbody[boneNames.Length];
		m.feet = new Collider[2];
		for (int i = 0; i < boneNames.Length; i++)
		{
			int slash = boneNames[i].LastIndexOf('/');
			GameObject parent = slash < 0 ? ragdoll : ragdoll.transform.Find(boneNames[i].Substring(0, slash)).gameObject;
			GameObject bone = Obj(boneNames[i].Substring(slash + 1), parent, bonePositions[i]);
			bone.transform.rotation = Quaternion.identity;
			bone.tag = "Minotaur";
			bones[i] = Add<Rigidbody>(bone);
			ConfigurableJoint joint = Add<ConfigurableJoint>(bone);
			// Hips, the first bone, joins to the body's Rigidbody. Every other bone joins to its
			// parent bone, whose Rigidbody an earlier pass of the loop has already added.
			joint.connectedBody = i == 0 ? body.rigidbody : parent.rigidbody;
			// JointDrive is a struct, so the changed copy has to be written back. The same spring
			// of 400 and damper of 20 go to the slerp and both angular drives.
			JointDrive drive = joint.slerpDrive;
			drive.positionSpring = 400;
			drive.positionDamper = 20;
			joint.slerpDrive = drive;
			joint.angularXDrive = drive;
			joint.angularYZDrive = drive;
			// The head (index 1) gets a sphere collider, and every other bone gets a box.
			Collider c = i == 1 ? (Collider)Add<SphereCollider>(bone) : Add<BoxCollider>(bone);
			if (bone.name.StartsWith("Foot"))
			{
				// FootL takes slot 0 and FootR takes slot 1, however the loop order runs.
				m.feet[bone.name == "FootL" ? 0 : 1] = c;
				Add<FootStepSoundTrigger>(bone);
			}
		}
		// The pin is the Hips joint, the one that ties the ragdoll to the body.
		m.pin = (ConfigurableJoint)bones[0].GetComponent(typeof(ConfigurableJoint));
		Add<RigidbodyMimicRotation>(bones[0].gameObject);
		m.controls.pin = bones[0].transform;
		m.audioHead = Add<AudioSource>(bones[1].gameObject);
		// The hands hang from ArmL and ArmR and sit at world positions 0.7 to each side, 1.1 up
		// and 0.5 forward.
		m.grip.grips = new ItemGrip[] {
			Add<ItemGrip>(Obj("HandL", bones[2].gameObject, new Vector3(-0.7f, 1.1f, 0.5f))),
			Add<ItemGrip>(Obj("HandR", bones[3].gameObject, new Vector3(0.7f, 1.1f, 0.5f))) };
		Host.Prefab(go);
		return m;
	}

	static SeismicStomp Stomp()
	{
		// The wave template is built first, because the stomp keeps the object Host.Prefab returns
		// for it.
		GameObject wave = Obj("Stomp Wave");
		Look(wave, "Distortion");
		Add<DistortionWave>(wave);
		GameObject go = Obj("Seismic Stomp");
		SphereCollider sphere = Add<SphereCollider>(go);
		sphere.isTrigger = true;
		// The stomp is a trigger sphere with radius 4 around where it is made.
		sphere.radius = 4;
		SeismicStomp stomp = Add<SeismicStomp>(go);
		stomp.stompParticles = Host.Prefab(wave);
		Host.Prefab(go);
		return stomp;
	}

	static GUIDaySummary DaySummary()
	{
		GUIDaySummary day = Add<GUIDaySummary>(Obj("Day Summary"));
		day.rageTint = new Color(0.9f, 0.3f, 0.2f, 1);
		day.chinaTint = new Color(0.3f, 0.5f, 0.9f, 1);
		day.summaryFrame = Tex("Day Summary Frame");
		day.cutoutOverlay = Tex("Day Summary Overlay");
		// Five day headers, one for each entry in textDay.
		day.dayHeaderImages = Texs("Day Header", 5);
		day.skinSummary = Skin("Summary Skin");
		day.textRect = new Rect(70, 120, 660, 400);
		// Every piece here except textDamage ends with a space, and each textRandom entry starts
		// with one. Placed end to end, the pieces stay apart as sentences.
		day.textDay = new string[] { "Your first day is done. ", "Day two is behind you. ", "Halfway through the week. ", "One more day to go. ", "The last day is over. " };
		day.textProfitable = new string[] { "You lost money today. ", "You made a profit today. " };
		day.textItemBreaks = new string[] { "The stock is mostly in one piece. ", "A few things got broken. ", "The floor crunches when you walk. ", "There is hardly a whole plate left. " };
		day.textDamage = new string[] { "Security never laid a dart on you.", "You are still pulling darts out of your hide." };
		day.textRandom = new string[] { " Tomorrow is another day.", " The bank is watching.", " Customers are talking about you." };
		Host.Prefab(day.gameObject);
		return day;
	}

	/// <summary>
	/// Each kind of customer gets five clips of 2 s each, a collider and an AudioSource, all under
	/// its own name.
	/// </summary>
	static BaseCustomer Customer(string kind)
	{
		GameObject go = Obj(kind);
		Anim(go, 2, "walk", "talking", "angryGesture", "idle", "angryIdle");
		Add<AudioSource>(go);
		Add<CapsuleCollider>(go);
		BaseCustomer c = Add<BaseCustomer>(go);
		c.customerName = kind;
		Host.Prefab(go);
		return c;
	}

	static GameObject Guard()
	{
		// The dart template is made before the guard so that SecurityShooter can point at it.
		GameObject dart = Obj("Dart");
		Look(dart, "Dart");
		Add<Rigidbody>(dart);
		Dart d = Add<Dart>(dart);
		d.headCollider = Add<CapsuleCollider>(dart);
		Add<AudioSource>(dart);
		Host.Prefab(dart);
		GameObject guard = Obj("Security Guard");
		Add<SecurityShooter>(guard).prefabDart = d;
		return Host.Prefab(guard);
	}

	// Items: name, cost when broken, price when sold (0: not for sale), sound material, break force.
	static readonly string[] itemNames = { "Plate", "Teacup", "Vase", "Wine Glass", "Teapot", "Crystal Bowl", "Statue", "Cabinet" };
	/// <summary>
	/// These arrays are indexed the same way as itemNames, with 8 entries each.
	/// </summary>
	static readonly int[] itemCosts = { 100, 80, 300, 80, 200, 400, 800, 1500 };
	/// <summary>
	/// The Cabinet's price is 0, so it is the only item that gets no Purchasable.
	/// </summary>
	static readonly int[] itemPrices = { 500, 300, 1500, 400, 900, 2000, 4000, 0 };
	static readonly SoundMaterial[] itemSounds = { SoundMaterial.China, SoundMaterial.China, SoundMaterial.China, SoundMaterial.Glass, SoundMaterial.China, SoundMaterial.Glass, SoundMaterial.Stone, SoundMaterial.Wood };
	static readonly float[] itemForces = { 3, 3, 4, 2, 3, 4, 8, 6 };

	/// <summary>
	/// Every item gets its own "Broken" template of two shards, at x 0 and 0.1, with Rigidbody and
	/// BoxCollider. Every item shares a hitForce of 0.5.
	/// </summary>
	static GameObject[] Items()
	{
		GameObject[] items = new GameObject[itemNames.Length];
		for (int i = 0; i < items.Length; i++)
		{
			GameObject go = Obj(itemNames[i]);
			Look(go, itemNames[i]);
			Add<BoxCollider>(go);
			Add<Rigidbody>(go);
			Add<Item>(go).itemName = itemNames[i];
			Breakable b = Add<Breakable>(go);
			b.cost = itemCosts[i];
			b.breakForce = itemForces[i];
			b.hitForce = 0.5f;
			GameObject broken = Obj("Broken " + itemNames[i]);
			for (int j = 0; j < 2; j++)
			{
				GameObject piece = Obj(itemNames[i] + " Shard", broken, new Vector3(j * 0.1f, 0, 0));
				Add<Rigidbody>(piece);
				Add<BoxCollider>(piece);
			}
			b.brokenPrefab = Host.Prefab(broken);
			if (itemPrices[i] > 0)
				Add<Purchasable>(go).cost = itemPrices[i];
			Add<SetSoundMaterial>(go).type = itemSounds[i];
			items[i] = Host.Prefab(go);
		}
		return items;
	}

	// One block prefab per block type and china level: higher levels hold more and finer items.
	static SpawnBlock[] Blocks()
	{
		GameObject[] items = Items();
		string[] blockNames = { "Shelf", "Table", "Pedestal" };
		SpawnBlock[] blocks = new SpawnBlock[3 * 6];
		for (int level = 0; level <= 5; level++)
		{
			int n = 0;
			for (int t = 0; t < 3; t++)
			{
				GameObject go = Obj(blockNames[t] + " Level " + level);
				SpawnBlock block = Add<SpawnBlock>(go);
				block.type = (SpawnBlockType)t;
				block.minimumLevel = (EnumUpgradeLevel)level;
				// Items per block are 2 + level / 2, plus 1 unless the block is a pedestal. A
				// level 5 shelf holds 2 + 2 + 1 = 5, and a level 0 pedestal holds 2.
				for (int k = 0; k < 2 + level / 2 + (t == 2 ? 0 : 1); k++)
				{
					// Items are picked round-robin. For the level 5 table, (3 + k + 5) % 8 for k
					// from 0 to 4 gives Plate, Teacup, Vase, Wine Glass and Teapot.
					GameObject item = items[(t * 3 + k + level) % items.Length];
					// n is numbered across all three blocks of a level, not within each block.
					// Spots sit at x -0.6, 0, 0.6 and so on, 1 high on a pedestal and 0.9 high
					// elsewhere.
					GameObject spot = Obj(item.name + " " + (++n), go, new Vector3(k * 0.6f - 0.6f, t == 2 ? 1 : 0.9f, 0));
					Add<SpawnItemLocation>(spot).spawnPrefabs = new GameObject[] { item };
				}
				Host.Prefab(go);
				blocks[level * 3 + t] = block;
			}
		}
		return blocks;
	}

	static SoundEvent[] SoundEvents()
	{
		// 24 event names, each with one 0.8 s clip.
		string[] names = { "Footstep", "Pickup", "Delivered", "Order Ding", "DartFired", "DartHit", "Dart Break", "Grunt", "Scream", "Rage",
			"Swipe Medium", "Swipe Small", "Boom", "Stomp", "Impact", "Door Jingle", "Break Wood", "Break Glass", "Break China", "Break Stone", "Mino Sad",
			"Horsotaur Order", "Horsotaur Angry", "Horsotaur Happy" };
		SoundEvent[] events = new SoundEvent[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			events[i] = new SoundEvent();
			events[i].name = names[i];
			// Swipe, Break and Impact events may overlap up to 4 at a time, and the rest up to 2.
			// "Dart Break" does not start with "Break", so it gets 2.
			events[i].simultaneousLimit = names[i].StartsWith("Swipe") || names[i].StartsWith("Break") || names[i] == "Impact" ? 4 : 2;
			events[i].clips = new AudioClip[] { Clip(names[i], 0.8f) };
		}
		return events;
	}

	// ---- small builders

	static GameObject Obj(string name)
	{
		return new GameObject(name);
	}

	static GameObject Obj(string name, GameObject parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the root; Unity's bool test on objects treats a null
		// reference as false.
		if (parent)
			go.transform.parent = parent.transform;
		// Set after parenting, and as a world position. The given point is where the object ends
		// up, whatever the parent's place.
		go.transform.position = position;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	// A template kept across level loads (PrefabsChinaShop's prefabs live in level 0).
	static GameObject Persistent(GameObject go)
	{
		// DontDestroyOnLoad keeps the object alive when later levels load. Callers use the object
		// Host.Prefab returns.
		Object.DontDestroyOnLoad(go);
		return Host.Prefab(go);
	}

	static Texture2D Tex(string name)
	{
		// A 4 by 4 texture that carries only its name.
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	static Texture2D[] Texs(string name, int count)
	{
		Texture2D[] t = new Texture2D[count];
		for (int i = 0; i < count; i++)
			t[i] = Tex(name + " " + (i + 1));
		return t;
	}

	static GUISkin Skin(string name)
	{
		GUISkin s = new GUISkin();
		s.name = name;
		return s;
	}

	static Material Mat(string name)
	{
		// Every material is built on the "Diffuse" shader and differs only by name.
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		return m;
	}

	static Renderer Look(GameObject go, string material)
	{
		Renderer r = Add<MeshRenderer>(go);
		r.material = Mat(material);
		return r;
	}

	static GUITexture Picture(string name, Texture texture)
	{
		GUITexture t = Add<GUITexture>(Obj(name));
		t.texture = texture;
		return t;
	}

	// A silent clip of that name and length.
	static AudioClip Clip(string name, float seconds)
	{
		return new AudioClip(name, seconds);
	}

	static AudioClip[] Clips(float seconds, params string[] names)
	{
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			clips[i] = Clip(names[i], seconds);
		return clips;
	}

	static AudioSource Loop(GameObject go, AudioClip clip)
	{
		// Loops, and does not start on its own when made; something else has to play it.
		AudioSource a = Add<AudioSource>(go);
		a.clip = clip;
		a.loop = true;
		a.playOnAwake = false;
		return a;
	}

	static Light Lamp(string name, GameObject parent, float intensity)
	{
		Light l = Add<Light>(Obj(name, parent, new Vector3(0, 6, 0)));
		l.intensity = intensity;
		return l;
	}

	// An Animation with named clips of that length (clip lengths drive the customers' waits).
	static Animation Anim(GameObject go, float length, params string[] names)
	{
		// Every clip gets the same length and is added under its own name.
		Animation a = Add<Animation>(go);
		foreach (string n in names)
		{
			a.AddClip(new AnimationClip(n, length), n);
		}
		return a;
	}

	static ScoreCombo Combo(string type, string name)
	{
		ScoreCombo c = new ScoreCombo();
		c.type = type;
		c.name = name;
		return c;
	}

	static ScoreText Text(string type, string description, string extra)
	{
		ScoreText t = new ScoreText();
		t.type = type;
		t.variant = "";
		t.description = description;
		t.extra = extra;
		return t;
	}

	static DataScoreBonus Bonus(string name, string display, string description, int points)
	{
		DataScoreBonus b = new DataScoreBonus();
		b.name = name;
		b.display = display;
		b.description = description;
		b.points = points;
		return b;
	}

	/// <summary>
	/// The type defaults to Int unless the caller passes another.
	/// </summary>
	static DataRecord Record(string name, EnumRecordType type = EnumRecordType.Int)
	{
		DataRecord r = new DataRecord();
		r.name = name;
		r.type = type;
		return r;
	}
}
