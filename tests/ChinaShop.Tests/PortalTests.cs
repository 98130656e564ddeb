// Jobs 1-7, 20, 21: getting in through the Evvivan portal stand-in, achievements, profile, cookies, protected values.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Walks through the portal features: login, guest play, account creation and its errors, password
/// recovery, staying logged in, the simple profile login, achievements, saved profile data, cookies
/// and protected values. Forms are filled with Host.Type on named fields and sent with clicks or
/// return. Results are read from screen text, the loaded level, the Evvivan profile and
/// PlayerPrefs. Most tests make a fresh account through the UI with NewAccount.
/// World.Boot(keepPrefs: true) acts as a second start that keeps PlayerPrefs, which is how saved
/// hashes, cookies, profile data and achievements are checked.
/// </summary>
public class PortalTests
{
	/// <summary>
	/// Counts the accounts made by this class across its tests, so each name gets its own number.
	/// </summary>
	static int accounts;

	// A new account made through the login level's form; ends logged in on the title. Returns the name.
	static string NewAccount(out string email, string password = "secret")
	{
		// The counter plus six hex digits of a new Guid keep names unique between runs; the
		// email's local part is the lower-cased name.
		string name = "P" + (++accounts) + Guid.NewGuid().ToString("N").Substring(0, 6);
		email = name.ToLowerInvariant() + "@mail.test";
		World.ToLogin();
		World.Click("Create Account");
		Fill(email, name, password, password);
		World.Click("Create New Account");
		// Returns only once the title welcomes the new name.
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome, " + name + "!"));
		return name;
	}

	static void Fill(string email, string name, string password, string retype)
	{
		Host.Type("Email", email);
		Host.Type("Username", name);
		Host.Type("Password", password);
		Host.Type("Retype", retype);
		// One frame lets the typed values reach the form before a button is clicked.
		Host.Frame();
	}

	static void LogIn(string email, string password)
	{
		Host.Type("login-email", email);
		Host.Type("login-password", password);
		World.Click("Login");
		Host.Frame();
	}

	// The field drawn after that label shows a tint on the screen.
	static bool Flagged(string label)
	{
		string[] lines = Host.ScreenText().Split('\n');
		int i = Array.FindIndex(lines, l => l.StartsWith("Label \"" + label + "\""));
		return lines[i + 1].StartsWith("TextField") && lines[i + 1].Contains("{tint");
	}

	static void Run(System.Collections.IEnumerator routine, Func<bool> done)
	{
		// Started on Global.instance so the routine advances with host frames while Until polls.
		Global.instance.StartCoroutine(routine);
		World.Until(done);
	}

	[Fact]
	public void Job01_Boot()
	{
		World.Boot();
		Host.Frame();
		Assert.True(World.Shows("<Partner Logo>") && World.Shows("<Flashbang Logo>"));
		GUITexture partner = Host.FindObject("Partner Logo").GetComponent(typeof(GUITexture)) as GUITexture;
		// The partner logo fades out while the branding level is still loaded; only then does the
		// login window come up.
		World.Until(() => partner.color.a <= 0);
		Assert.Equal((int)Levels.Branding, Application.loadedLevel);
		World.Until(() => Application.loadedLevel == (int)Levels.Login && World.Shows("Window \"Log In:\""));
		Assert.False(World.Shows("Partner Logo"));
		Assert.True(World.Shows("Button \"Login\"") && World.Shows("#login-email") && World.Shows("#login-password"));
	}

	[Fact]
	public void Job02_LogIn()
	{
		string email, name = NewAccount(out email, "right-pw");
		World.ToLogin();
		EvvivanLogin login = Host.Find<EvvivanLogin>();
		// Each wrong password raises failureCount, and the recovery link shows only from the
		// second failure.
		LogIn(email, "wrong-pw");
		World.Until(() => World.Shows("Wrong email or password."));
		Assert.Equal(1, login.failureCount);
		Assert.False(World.Shows("Forgot Your Password?"));
		LogIn(email, "wrong-again");
		World.Until(() => login.failureCount == 2);
		Assert.True(World.Shows("Forgot Your Password?"));
		Assert.False(Evvivan.instance.profile.online);
		Host.Type("login-password", "right-pw");
		Host.Frame();
		// Return sends the form just as the Login button does.
		Host.Press("return");
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome, " + name + "!"));
		EvvivanProfile p = Evvivan.instance.profile;
		Assert.True(p.online && !p.guest);
		Assert.Equal(email, p.email);
		// A named login keeps its hash in PlayerPrefs under "hash".
		Assert.Equal(p.hash, PlayerPrefs.GetString("hash"));
	}

	[Fact]
	public void Job03_PlayAsGuest()
	{
		World.ToTitleAsGuest();
		EvvivanProfile p = Evvivan.instance.profile;
		Assert.True(p.online && p.guest);
		Assert.StartsWith("Guest", p.name);
		Assert.True(World.Shows("Welcome, " + p.name + "!"));
		// A guest's hash goes under "guest", while "hash" stays empty.
		Assert.Equal(p.hash, PlayerPrefs.GetString("guest"));
		Assert.Equal("", PlayerPrefs.GetString("hash"));
		// a second start finds the guest cookie: the same guest again, no new one
		World.Boot(keepPrefs: true);
		World.Click("Play as Guest");
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome, " + p.name + "!"));
		Assert.Equal(p.hash, Evvivan.instance.profile.hash);
		// No creation message is logged on the second start.
		Assert.False(Host.Log.Exists(l => l.Contains("Created Guest Account")));
	}

	[Fact]
	public void Job04_CreateAccount()
	{
		string email, name = NewAccount(out email);
		EvvivanProfile p = Evvivan.instance.profile;
		Assert.True(p.online && !p.guest);
		Assert.Equal(name, p.name);
		Assert.Equal(email, p.email);
		Assert.Equal(p.hash, PlayerPrefs.GetString("hash"));
		Assert.True(World.Logged("Created Named Account"));
	}

	// The forms flip Create / Log In / Recover; a mismatch never reaches the server; the server's error
	// lines (answers flipped on the wire) come back as the message, and a taken email or name flags its field.
	[Fact]
	public void Rules_LoginFormsAndErrors()
	{
		// TextFlip is its own inverse: applying it twice gives back the original text.
		Assert.Equal("m\nqm~/3", Evvivan.TextFlip("1\n-1 ok"));
		Assert.Equal("1\n-1 ok", Evvivan.TextFlip(Evvivan.TextFlip("1\n-1 ok")));
		string email, name = NewAccount(out email);
		World.ToLogin();
		EvvivanForm flags = Evvivan.GetForm();
		flags.AddField("remember", true);                   // a bool field goes out flipped as 1
		Assert.Contains("remember=m", System.Text.Encoding.UTF8.GetString(flags.GetForm().data));
		World.Click("Create Account");
		Assert.True(World.Shows("Window \"Create Account:\""));
		// Mismatched passwords are caught at once, without a wait, and the create window stays
		// open.
		Fill("fresh" + email, "Fresh" + name, "one", "two");
		World.Click("Create New Account");
		Assert.True(World.Shows("ERROR:  Your passwords do not match."));
		Assert.True(World.Shows("Window \"Create Account:\""));
		// The email is matched regardless of case: the upper-cased address counts as taken, and
		// only its field is tinted.
		Fill(email.ToUpperInvariant(), "Other" + name, "two", "two");
		World.Click("Create New Account");
		World.Until(() => World.Shows("That email address is already registered."));
		Assert.True(Flagged("Email:") && !Flagged("Username:"));
		Fill("other" + email, name, "two", "two");
		World.Click("Create New Account");
		World.Until(() => World.Shows("That username is already taken."));
		Assert.True(Flagged("Username:") && !Flagged("Email:"));
		// After the errors the player is still on the login level and offline.
		Assert.Equal((int)Levels.Login, Application.loadedLevel);
		Assert.False(Evvivan.instance.profile.online);
		World.Click("Back to Login");
		Assert.True(World.Shows("Window \"Log In:\""));
	}

	[Fact]
	public void Job05_RecoverPassword()
	{
		string email;
		NewAccount(out email);
		World.ToLogin();
		// Two failures make the recovery link appear.
		LogIn(email, "bad");
		LogIn(email, "bad");
		World.Click("Forgot Your Password?");
		Assert.True(World.Shows("Window \"Recover Password\"") && World.Shows("Enter the email on your account"));
		Host.Type("Email", "nobody@mail.test");
		World.Click("Send");
		// An unknown address keeps the recovery window open with an error; a known one returns to
		// the login window.
		World.Until(() => World.Shows("No account uses that email address."));
		Assert.True(World.Shows("Window \"Recover Password\""));
		Host.Type("Email", email);
		World.Click("Send");
		World.Until(() => World.Shows("Details on how to reset your password have been emailed to you."));
		Assert.True(World.Shows("Window \"Log In:\""));
	}

	[Fact]
	public void Job06_StayLoggedInAndChangeUser()
	{
		string email, name = NewAccount(out email);
		string hash = Evvivan.instance.profile.hash;
		// A start with the saved hash goes straight to the title as the same online player.
		World.Boot(keepPrefs: true);
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome, " + name + "!"));
		Assert.Equal(hash, Evvivan.instance.profile.hash);
		Assert.True(Evvivan.instance.profile.online);
		World.Click("Not " + name + "? Click here to change user");
		World.Until(() => Application.loadedLevel == (int)Levels.Login && World.Shows("Window \"Log In:\""));
		// Changing user clears the saved hash, so the next start stays on the login level, checked
		// over two more seconds.
		Assert.Equal("", PlayerPrefs.GetString("hash"));
		World.Boot(keepPrefs: true);
		World.Until(() => Application.loadedLevel == (int)Levels.Login && World.Shows("Window \"Log In:\""));
		Host.Run(2);
		Assert.Equal((int)Levels.Login, Application.loadedLevel);
	}

	[Fact]
	public void Job07_SimpleProfileLogin()
	{
		string email, name = NewAccount(out email);
		string hash = Evvivan.instance.profile.hash;
		RecordKeeper.instance.AddTo("Items Sold", 3);
		Evvivan.instance.profile.SetString("favourite", "vase");
		Evvivan.instance.SaveProfile();
		// Half a second lets the profile save reach the server before the simple login reads it.
		Host.Run(0.5f);
		World.ToLogin();
		EvvivanLoginSimple simple = (EvvivanLoginSimple)new GameObject("Simple Login").AddComponent(typeof(EvvivanLoginSimple));
		Host.Frame();
		// The component registers itself as the instance during its first frame.
		Assert.Same(simple, EvvivanLoginSimple.instance);
		Run(simple.GetProfile(hash), () => simple.isDone);
		EvvivanProfile p = Evvivan.instance.profile;
		Assert.True(p.online);
		Assert.Equal(name, p.name);
		Assert.Equal(email, p.email);
		Assert.Equal("vase", p.GetString("favourite", ""));
		Assert.Equal(3, p.GetInt("Items Sold", 0));
		// The loaded profile brings back the game data and the all-time record, and achievements
		// are marked loaded.
		Assert.Equal(3, RecordKeeper.instance.Get("Items Sold").GetGlobal());
		Assert.True(EvvivanAchievements.instance.loaded);
		Run(simple.GetProfile("no-such-hash"), () => simple.isDone);
		// An unknown hash leaves the profile offline.
		Assert.False(Evvivan.instance.profile.online);
	}

	[Fact]
	public void Job20_Achievements()
	{
		NewAccount(out _);
		EvvivanAchievements ach = EvvivanAchievements.instance;
		ach.StartCoroutine(ach.Did(64));
		// The popup shows the achievement's title, points, image and text, then removes itself
		// within 10.
		World.Until(() => World.Shows("Achievement 64 (10 points)"));
		Assert.True(World.Shows("New Evvivan Achievement!") && World.Shows("<64.jpg>") && World.Shows("You won achievement 64."));
		World.Until(() => !Host.Find<EvvivanAchievementPopup>(), 10);
		Assert.False(World.Shows("Achievement 64"));
		ach.StartCoroutine(ach.Did(64));
		Host.Run(1);
		// A second Did for an achievement already won shows no popup.
		Assert.False(Host.Find<EvvivanAchievementPopup>());
		// the won list comes back from the server at the next start, and saves as id:points
		World.Boot(keepPrefs: true);
		World.Until(() => Application.loadedLevel == (int)Levels.Title);
		Assert.Equal("64:10", EvvivanAchievements.instance.SaveAchievements());
		// offline: a local popup, nothing asked
		Evvivan.instance.profile.online = false;
		// The local popup shows 0 points, and status 66 is set to 1 without the server.
		EvvivanAchievements.instance.DidWithoutYield(66);
		World.Until(() => World.Shows("achievement (0 points)") && World.Shows("offline version"));
		Assert.Equal(1, (int)EvvivanAchievements.instance.status[66]);
	}

	[Fact]
	public void Job21_ProfileCookiesProtected()
	{
		string email, name = NewAccount(out email);
		RecordKeeper.instance.AddTo("Items Broken", 7);
		Evvivan.instance.profile.SetInt("_games_played", 4);
		Evvivan.instance.SaveProfile();
		EvvivanCookies.Set("volume", 0.25f);
		EvvivanCookies.Set("runs", 3);
		EvvivanCookies.Set("skin", "dark");
		Protected.instance.SetInt("cash", 1500);
		// AddToInt returns the new value: 1,500 + 250 = 1,750.
		Assert.Equal(1750, Protected.instance.AddToInt("cash", 250));
		Protected.instance.SetFloat("rage", 0.5f);
		// The stored entries don't hold the plain values, yet GetInt and GetFloat return them.
		Assert.DoesNotContain("1750", (string)Protected.instance.hashInts["cash"]);
		Assert.NotEqual("0.5", (string)Protected.instance.hashFloats["rage"]);
		Assert.Equal(1750, Protected.instance.GetInt("cash"));
		Assert.Equal(0.5f, Protected.instance.GetFloat("rage"));
		// Half a second lets the profile save reach the server before the restart.
		Host.Run(0.5f);
		// a second start: cookies from PlayerPrefs, the saved game data and best records from the server
		World.Boot(keepPrefs: true);
		World.Until(() => Application.loadedLevel == (int)Levels.Title && World.Shows("Welcome, " + name + "!"));
		Assert.Equal(0.25f, EvvivanCookies.GetFloat("volume"));
		Assert.Equal(3, EvvivanCookies.GetInt("runs"));
		Assert.Equal("dark", EvvivanCookies.GetString("skin"));
		Assert.Equal(4, Evvivan.instance.profile.GetInt("_games_played", 0));
		Assert.Equal(7, RecordKeeper.instance.Get("Items Broken").GetGlobal());   // the all-time records saved last session
	}
}
