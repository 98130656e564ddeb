// The start: plays Unity's part. Loads level 0 (Scenes builds the levels), runs frames in real time
// (or as fast as asked with --fast; --debug sets the Global object's debug), prints the screen when it
// changes and the new log lines (log and sounds), and reads commands from standard input, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
	const float Step = 0.02f;
	static string lastScreen = "";
	static int logShown;

	static int Main(string[] args)
	{
		bool fast = Array.IndexOf(args, "--fast") >= 0;
		Scenes.debug = Array.IndexOf(args, "--debug") >= 0;
		BlockingCollection<string> input = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				input.Add(line);
			input.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Host.Echo = false;
		Scenes.Install();
		Host.LoadLevel(0);
		Show();
		Stopwatch clock = Stopwatch.StartNew();
		double due = 0;
		int frames = 0;   // frames to run before the next command ("wait")
		while (true)
		{
			if (frames == 0)
			{
				string line = null;
				if (fast ? !input.TryTake(out line, -1) : !input.TryTake(out line) && input.IsCompleted)
					return 0;
				if (line != null)
				{
					try { frames = Do(line); }
					catch (Exception e) { Console.WriteLine("error: " + e.Message); }
					if (frames < 0)
						return 0;
					Show();
					continue;
				}
			}
			if (frames > 0)
				frames--;
			try { Host.Frame(Step); }
			catch (Exception e) { Console.WriteLine("error: " + e); }
			Show();
			if (!fast)
			{
				due = Math.Max(due + Step * 1000, clock.ElapsedMilliseconds - 200);
				int sleep = (int)(due - clock.ElapsedMilliseconds);
				if (sleep > 0)
					Thread.Sleep(sleep);
			}
		}
	}

	// Runs one command; returns the frames to run before the next one, -1 to quit.
	static int Do(string line)
	{
		List<string> w = Words(line);
		if (w.Count == 0)
			return 0;
		switch (w[0])
		{
			case "wait": return Math.Max(1, (int)Math.Round(Number(w[1]) / Step));
			case "press": Host.Press(w[1]); break;
			case "hold": Host.Hold(w[1]); break;
			case "release": Host.Release(w[1]); break;
			case "click":
				if (!Host.Click(Rest(w, 1)))
					Console.WriteLine("(nothing took the click)");
				break;
			case "type": Host.Type(w[1], Rest(w, 2)); break;
			case "hover": Host.Hover(Rest(w, 1)); break;
			case "mouse": Host.MouseAt(Number(w[1]), Number(w[2])); break;
			case "hit":
				GameObject a = Find(w[1]), b = Find(w[2]);
				Vector3 way = b.transform.position - a.transform.position;
				Host.Collide(a, b, (way == Vector3.zero ? Vector3.forward : way.normalized) * Number(w[3]));
				break;
			case "enter": Host.Trigger(Find(w[1]), Find(w[2])); break;
			case "break":
				Component[] joints = Find(w[1]).GetComponents(typeof(Joint));
				if (joints.Length == 0)
					Console.WriteLine("(no joint on " + w[1] + ")");
				else   // the newest joint: the one a dart made when it stuck
					Host.BreakJoint((Joint)joints[joints.Length - 1], 1000);
				break;
			case "screen": Console.WriteLine(Host.ScreenText()); break;
			case "quit": return -1;
			default:
				Console.WriteLine("commands: wait N | press/hold/release KEY | click TEXT | type CONTROL TEXT | hover TOOLTIP"
					+ " | mouse X Y | hit A B SPEED | enter TRIGGER OTHER | break OBJECT | screen | quit");
				break;
		}
		return 0;
	}

	// Prints the log lines not shown yet, then the screen when it changed.
	static void Show()
	{
		List<string> log = Host.Log;
		if (log == null || log.Count < logShown)
			logShown = 0;
		for (; log != null && logShown < log.Count; logShown++)
			Console.WriteLine(log[logShown]);
		string screen = Host.ScreenText();
		if (screen != lastScreen)
		{
			lastScreen = screen;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "--- screen (level {0}, {1:0.00} s) ---",
				Application.loadedLevel, Time.realtimeSinceStartup));
			Console.WriteLine(screen);
		}
	}

	// The newest live object of that name (a dart just fired, not one that flew past long ago).
	static GameObject Find(string name)
	{
		UnityEngine.Object[] all = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		for (int i = all.Length - 1; i >= 0; i--)
			if (all[i].name == name)
				return (GameObject)all[i];
		throw new Exception("no object named " + name);
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string Rest(List<string> words, int from)
	{
		return from < words.Count ? string.Join(" ", words.GetRange(from, words.Count - from)) : "";
	}

	// Splits on spaces; "double quotes" keep a name with spaces in one word.
	static List<string> Words(string line)
	{
		List<string> words = new List<string>();
		int i = 0;
		while (i < line.Length)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			int end;
			if (line[i] == '"')
			{
				end = line.IndexOf('"', i + 1);
				if (end < 0) end = line.Length;
				words.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
				continue;
			}
			end = i;
			while (end < line.Length && !char.IsWhiteSpace(line[end])) end++;
			words.Add(line.Substring(i, end - i));
			i = end;
		}
		return words;
	}
}
