// Test helper: one engine world and one portal stand-in for the whole run, reached through the proxy
// setting; each test starts the game anew from level 0 and drives it through the host API.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares this one world and server, so tests in the assembly run one at a time.
/// </summary>
public static class World
{
	public static readonly int Port;
	static readonly HttpListener server;

	static World()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		// Binds to port 0 to get a free port, then frees it for the server.
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// started off the test's synchronization context, which the game's frames block
		int port = Port;
		server = System.Threading.Tasks.Task.Run(() => EvvivanServerHost.Start(port)).Result;
		// The game's web requests go through this proxy and so reach the local server.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
		// The prefs file is named by port, so separate runs never share saved prefs.
		Host.PrefsPath = Path.Combine(Path.GetTempPath(), "chinashop-tests-" + Port + ".txt");
		Scenes.Install();
	}

	// A fresh world at level 0; keepPrefs keeps what an earlier start saved (a second start).
	public static void Boot(bool keepPrefs = false)
	{
		// Deleting the prefs file makes a first start. keepPrefs keeps it for a second start.
		if (!keepPrefs && File.Exists(Host.PrefsPath))
			File.Delete(Host.PrefsPath);
		Host.Reset();
		Host.LoadLevel(0);
	}

	// Runs frames until the condition holds; fails after the given game seconds.
	public static void Until(Func<bool> done, float seconds = 30)
	{
		// Counts 0.02 game seconds per frame, so the default 30 s is 1500 frames.
		for (float t = 0; !done(); t += 0.02f)
		{
			if (t >= seconds)
				Assert.Fail("timed out; screen:\n" + Host.ScreenText() + "\nlog tail:\n" + string.Join("\n", Host.Log.GetRange(Math.Max(0, Host.Log.Count - 15), Math.Min(15, Host.Log.Count))));
			Host.Frame();
		}
	}

	public static bool Shows(string text)
	{
		return Host.ScreenText().Contains(text);
	}

	public static void Click(string control)
	{
		// Waits for the control to appear before clicking it.
		Until(() => Shows(control));
		Assert.True(Host.Click(control), "nothing took the click on " + control + "\n" + Host.ScreenText());
	}

	public static void ToLogin()
	{
		Boot();
		// Waits for the guest button as well, since the level loads before its form is drawn.
		Until(() => Application.loadedLevel == (int)Levels.Login && Shows("Play as Guest"));
	}

	public static void ToTitleAsGuest()
	{
		ToLogin();
		Click("Play as Guest");
		Until(() => Application.loadedLevel == (int)Levels.Title && Shows("Welcome"));
	}

	public static void ToStore()
	{
		ToTitleAsGuest();
		Click("Play (Title)");
		Until(() => Application.loadedLevel == (int)Levels.Animatic);
		Click("Continue (Summary)");
		Until(() => Application.loadedLevel == (int)Levels.GameUpgrade);
	}

	// upgrades: set as the store leaves them, before the day starts.
	public static void ToShopDay(Action<PlayerUpgrades> upgrades = null)
	{
		ToStore();
		// Upgrades are applied on the store level before OK, so the day starts with them.
		if (upgrades != null)
			upgrades(Game.instance.state.upgrades);
		Click("OK");
		Click("Play (Upgrades)");
		Until(() => Application.loadedLevel == (int)Levels.GamePlay && Minotaur.instance);
	}

	public static bool Logged(string text)
	{
		return Host.Log.Exists(l => l.Contains(text));
	}
}
