// Stand-in for the Evvivan portal server: the answers of the /__game/<script>.php scripts, state kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public sealed class Portal
{
	class Account
	{
		public string Hash, Name, Email = "", Password = "", Records = "";
		public bool Guest;
		public int Games;
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		public Dictionary<int, int> Won = new Dictionary<int, int>();
	}

	class Score
	{
		public int Id;
		public Account Owner;
		public long Value;
		public DateTime Day;
	}

	const int AchievementPoints = 10;
	static readonly string NoPassword = Md5("");
	readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	readonly List<Score> scores = new List<Score>();
	int guests, gameLogs;

	static string Md5(string s)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
	}

	// The answer lines of a script for the (already unflipped) fields.
	public string Answer(string script, Dictionary<string, string> f)
	{
		lock (this)
		{
			Account a;
			accounts.TryGetValue(Field(f, "hash"), out a);
			switch (script)
			{
				case "player_get_profile": return GetProfile(a, f);
				case "player_get_guest": return GetGuest(a);
				case "player_create_profile": return CreateProfile(f);
				case "player_email_password":
					if (FindByEmail(Field(f, "email")) == null)
						return "-1\nNo account uses that email address.";
					Console.WriteLine("(would email a password reset link to " + Field(f, "email") + ")");
					return "1";
				case "player_game_begin":
					if (a != null)
						a.Games++;
					return "1\n" + (++gameLogs) + "\nminotaur-china-shop\nMinotaur in a China Shop";
				case "player_set_gamedata":
					if (a == null)
						return "-1\nProfile not found.";
					foreach (string pair in Field(f, "data").Split("{*}"))
					{
						string[] kv = pair.Split("{|}");
						if (kv.Length == 2)
							a.Data[kv[0]] = kv[1];
					}
					a.Records = Field(f, "bestrecords");
					return "1";
				case "player_achievement":
					int id;
					if (a == null || !int.TryParse(Field(f, "id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
						return "-1\nProfile not found.";
					a.Won[id] = AchievementPoints;
					return "1\n" + AchievementPoints + "\nAchievement " + id + "\nYou won achievement " + id + ".";
				case "any_new_leaderboard": return NewScore(a, f);
				case "any_get_leaderboard": return Leaderboard(f);
				case "player_game_log":
				case "player_hardware_log":
				case "set_option":
					return "1";
			}
			return "-1\nUnknown script: " + script;
		}
	}

	static string Field(Dictionary<string, string> f, string key)
	{
		string v;
		return f.TryGetValue(key, out v) ? v : "";
	}

	Account FindByEmail(string email)
	{
		return accounts.Values.FirstOrDefault(x => !x.Guest && string.Equals(x.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));
	}

	string GetProfile(Account a, Dictionary<string, string> f)
	{
		if (Field(f, "hash") != "")
		{
			if (a == null)
				return "-1\nProfile not found.";
		}
		else
		{
			a = FindByEmail(Field(f, "email"));
			if (a == null || a.Password != Field(f, "password"))
				return "-1\nWrong email or password.";
		}
		// lines 1-5, six more (guest, points, achievements, games, best score, records), then game data pairs
		StringBuilder s = new StringBuilder("1");
		string won = string.Join("|", a.Won.Select(w => w.Key + ":" + w.Value));
		long best = scores.Where(x => x.Owner == a).Select(x => x.Value).DefaultIfEmpty(0).Max();
		foreach (object line in new object[] { a.Hash, a.Name, a.Password, a.Email, won, a.Guest ? 1 : 0, a.Won.Values.Sum(), a.Won.Count, a.Games, best, a.Records })
			s.Append('\n').Append(Clean(line.ToString()));
		foreach (KeyValuePair<string, string> kv in a.Data)
			s.Append('\n').Append(Clean(kv.Key)).Append('\n').Append(Clean(kv.Value));
		return s.ToString();
	}

	static string Clean(string s)
	{
		return s.Replace('\n', ' ').Replace('\r', ' ');
	}

	string GetGuest(Account a)
	{
		if (a != null && a.Guest)
			return "1\n0\n" + a.Hash;
		a = NewAccount();
		a.Guest = true;
		a.Name = "Guest" + (++guests);
		return "1\n1\n" + a.Hash;
	}

	Account NewAccount()
	{
		Account a = new Account();
		a.Hash = Guid.NewGuid().ToString("N");
		accounts[a.Hash] = a;
		return a;
	}

	string CreateProfile(Dictionary<string, string> f)
	{
		string email = Field(f, "email").Trim(), name = Field(f, "name").Trim(), password = Field(f, "password");
		if (email.IndexOf('@') < 1)
			return "-1\nPlease enter a valid email address.";
		if (FindByEmail(email) != null)
			return "-1\nThat email address is already registered.";
		if (name == "")
			return "-2\nPlease choose a username.";
		if (accounts.Values.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
			return "-2\nThat username is already taken.";
		if (password == "" || password == NoPassword)
			return "-3\nPlease choose a password.";
		Account a;
		if (!accounts.TryGetValue(Field(f, "guesthash"), out a) || !a.Guest)
			a = NewAccount();
		a.Guest = false;
		a.Email = email;
		a.Name = name;
		a.Password = password;
		return "1\n" + a.Hash;
	}

	string NewScore(Account a, Dictionary<string, string> f)
	{
		double value;
		if (!double.TryParse(Field(f, "score"), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			return "-1\nBad score.";
		Score s = new Score();
		s.Id = scores.Count + 1;
		s.Owner = a;
		s.Value = (long)Math.Round(value);
		s.Day = DateTime.UtcNow.Date;
		scores.Add(s);
		int today = 1 + scores.Count(x => x.Day == s.Day && x.Value > s.Value);
		return "1\n" + today + "\n" + Rank(s) + "\n" + s.Id;
	}

	int Rank(Score s)
	{
		return 1 + scores.Count(x => x.Value > s.Value);
	}

	// The all-time top ten, and the asked entry when it is lower down.
	string Leaderboard(Dictionary<string, string> f)
	{
		int id;
		int.TryParse(Field(f, "leaderboardid"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
		IEnumerable<Score> top = scores.OrderByDescending(x => x.Value).ThenBy(x => x.Id).Take(10);
		if (id > 0 && id <= scores.Count && !top.Any(x => x.Id == id))
			top = top.Concat(new Score[] { scores[id - 1] });
		StringBuilder s = new StringBuilder("1");
		foreach (Score x in top)
			s.Append('\n').Append(x.Id).Append('\t').Append(Rank(x)).Append('\t').Append(x.Owner != null ? x.Owner.Name : "Anonymous").Append('\t').Append(x.Value);
		return s.ToString();
	}
}
