/*
 * Drives the account screen with Unity's immediate-mode GUI: the integer `show` holds a
 * `LoginStates` value, and `OnGUI` draws the panel for that state on every GUI event. Buttons
 * start coroutines that set `show` to Loading, submit a form to the server, and then either hand
 * off to `Global.FlowTitle` or return to a panel with a new `message`. `GetProfile` is the shared
 * step that fills `Evvivan.instance.profile` from the server's line-based reply. The player's hash
 * is saved in the "hash" cookie on a successful login or account creation, and `Start` reads it
 * back to log in again. The guest hash is kept in the "guest" cookie. A second mode, built by
 * `Nag`, shows the create-account form over the game so a guest can convert their account.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Evvivan/Evvivan Login")]
public class EvvivanLogin : MonoBehaviour {

	
	/// <summary>
	/// Stored as an int rather than the enum, so every assignment and every switch case casts
	/// through `LoginStates`.
	/// </summary>
	public int show = (int)LoginStates.Loading;
	public string message = "";
	public GUITexture logo = null;
	
	/// <summary>
	/// Opacity used for the whole window; `OnGUI` copies it into `GUI.color`, and `FadeInGUI`
	/// animates it from 0 to 1.
	/// </summary>
	private float showAlpha = 1;
	
	public string loginEmail = "";
	public string loginPassword = "";
	public string loginPassword2 = "";
	public string loginName = "";
	
	public bool loginClick = false;
	/// <summary>
	/// Counts failed logins in this component's lifetime; `GUILogin` shows the recovery button only
	/// once it exceeds 1, that is from the second failure on.
	/// </summary>
	public int failureCount = 0;
	
	private float windowWidth = 290;
	private float windowHeight = 290;
	private float inputWidth = 170;
	
	/// <summary>
	/// Set from the server's rejection code in `ClickMakeAccount` so the offending field is tinted
	/// with `colorFlag`; cleared before each new attempt.
	/// </summary>
	private bool flagName = false;
	private bool flagEmail = false;
	
	private bool showNoThanks = false;
	
	private Color colorFlag = new Color(0.94f, 0.73f, 0.73f, 1);

	public bool nag = false;
	
	/// <summary>
	/// Static so it survives the component being destroyed and recreated; the next `Start` clears
	/// the saved hash instead of auto-logging in, then resets the flag.
	/// </summary>
	public static bool forceLogout = false;

	private bool hasSetInitialFocus = false;

	/// <summary>
	/// `nag` is set right after `AddComponent` returns, which is before Unity calls the component's
	/// `Start`, so `Start` already takes the guest-nag branch.
	/// </summary>
	public static GameObject Nag () {
		GameObject obj = new GameObject("Guest Nag");
		EvvivanLogin bl = (EvvivanLogin)obj.AddComponent(typeof(EvvivanLogin));
		bl.nag = true;
		return obj;
	}
	
	public IEnumerator Start () {
		
		if (nag) {
			message = "You're playing as a guest. Save these scores by making an account!  It's easy:";
			show = (int)LoginStates.NagGuest;
			// Waits in real seconds, so the "No Thanks" button appears 2 seconds later even if
			// game time is scaled or paused.
			yield return Global.instance.StartCoroutine(Global.instance.WaitForRealSeconds(2));
			showNoThanks = true;
		} else {
			show = (int)LoginStates.Loading;
			if (forceLogout) {
				EvvivanCookies.Set("hash", "");
				forceLogout = false;
			} else {
				// A stored hash lets the player skip the form: `GetProfile` logs in with the hash
				// alone, and a successful reply goes straight to the title flow.
				string hash = EvvivanCookies.GetString("hash");
				if (hash != "") {
					yield return StartCoroutine(GetProfile(hash, "", ""));
					if (Evvivan.instance.profile.online)
						Global.instance.FlowTitle();
				}
			}
			// Runs after the auto-login attempt whatever its outcome, so the form is ready if the
			// profile did not come back online.
			ShowLogin();
			StartCoroutine(FadeInGUI());
			StartCoroutine(FadeOutLogo());
		}
	}
	
	public void Update () {
		// `ClickLogin` sets `show` to Loading at once, so Enter cannot start a second request
		// until the reply returns the state to Login.
		if (show == (int)LoginStates.Login)
			if (Input.GetKeyDown("enter") || Input.GetKeyDown("return"))
				StartCoroutine(ClickLogin());
	}
	
	public void SetOffline () {
		Evvivan.instance.profile = new EvvivanProfile();
		Evvivan.instance.profile.online = false;
		Global.instance.FlowTitle();
	}
	
	public IEnumerator FadeInGUI () {
		showAlpha = 0;
		while (showAlpha < 1) {
			// Rising 2 per second, the fade takes about half a second; the loop can overshoot 1,
			// so the value is clamped afterwards.
			showAlpha += 2 * Time.deltaTime;
			yield return null;
		}
		showAlpha = 1;
	}
	
	public IEnumerator FadeOutLogo () {
		// Drops the logo alpha from 0.5 at 1 per second and settles it at exactly 0.1, about 0.4
		// seconds later; `logo` must be assigned, because the loop reads its colour.
		float o = 0.5f;
		while (o > 0.1f) {
			o -= 1 * Time.deltaTime;
			Color c = logo.color;
			c.a = o;
			logo.color = c;
			yield return null;
		}
		Color c2 = logo.color;
		c2.a = 0.1f;
		logo.color = c2;
	}
	
	public void OnGUI () {
		
		GUI.skin = Evvivan.instance.evvivanSkin;
		
		if (nag) {
			// In nag mode, draws the full-screen "blackout" label before the window so the overlay
			// covers the game behind it.
			GUI.depth = -1000;
			GUI.Label (new Rect(0, 0, Screen.width, Screen.height), "", "blackout");
			GUI.depth = -999;
		}
		
		// The alpha goes into `GUI.color`, so every control drawn after this point fades with
		// `showAlpha`.
		Color c = GUI.color;
		c.a = showAlpha;
		GUI.color = c;
		
		switch (show) {
			case (int)LoginStates.Loading: GUILoading(); break;
			case (int)LoginStates.Login: GUILogin(); break;
			case (int)LoginStates.NewAccount: GUINewAccount(); break;
			case (int)LoginStates.RecoverPassword: GUIRecover(); break;
			case (int)LoginStates.NagGuest: GUINag(); break;
		}
		
	}
	
	public void ClickNoThanks () {
		Destroy(gameObject);
	}
	
	public void GUINag () {
		// Mirrors `GUINewAccount`, but the guest's current hash is sent along, and the only way
		// out is the delayed "No Thanks" button.
		GUILayout.BeginArea(Helpers.RectCentered (windowWidth, windowHeight), "Create Account:", "window");
		GUILayout.BeginVertical("box", GUILayout.ExpandWidth(true), GUILayout.Height(42));
		GUILayout.Label(message);
		GUILayout.EndVertical();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Email:", GUILayout.Width(75));
		if (flagEmail)
			GUI.backgroundColor = colorFlag;
		loginEmail = GUILayout.TextField(loginEmail, GUILayout.Width(inputWidth));
		GUI.backgroundColor = Color.white;
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Username:", GUILayout.Width(75));
		if (flagName)
			GUI.backgroundColor = colorFlag;
		loginName = GUILayout.TextField(loginName, GUILayout.Width(inputWidth));
		GUI.backgroundColor = Color.white;
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Password:", GUILayout.Width(75));
		loginPassword = LayoutPasswordField(loginPassword, "*", GUILayout.Width(inputWidth));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Retype:", GUILayout.Width(75));
		loginPassword2 = LayoutPasswordField(loginPassword2, "*", GUILayout.Width(inputWidth));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Create New Account", GUILayout.Width(164)))
			StartCoroutine(ClickMakeAccount());
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		if (showNoThanks)
			if (GUILayout.Button("No Thanks, Maybe Later"))
				ClickNoThanks();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
		
	}
	
	public void GUILoading () {
		GUILayout.BeginArea(Helpers.RectCentered (windowWidth, windowHeight), "Loading:", "window");
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Please wait, talking to server...");
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	
	public void ShowLogin () {
		show = (int)LoginStates.Login;
		loginClick = false;
		message = "Enter your account details.  This lets us track highscores, achievements, and more!";
    }
	
	public void ClickBackToLogin () {
		ShowLogin();
	}
	
	public IEnumerator ClickLogin () {
		show = (int)LoginStates.Loading;
		yield return StartCoroutine(GetProfile("", loginEmail, loginPassword));
		if (Evvivan.instance.profile.online)
		{
			EvvivanCookies.Set("hash", Evvivan.instance.profile.hash);
			Global.instance.FlowTitle();
		}
		else
		{
			failureCount ++;
			show = (int)LoginStates.Login;
		}
	}
	
	public void ClickRecoverPassword () {
		message = "Enter the email on your account to recover your password.";
		show = (int)LoginStates.RecoverPassword;
	}
	
	public IEnumerator ClickGuest () {
		show = (int)LoginStates.Loading;
		yield return StartCoroutine(GetGuestProfile());
		Global.instance.FlowTitle();
	}
	
	public IEnumerator ClickSendDetails () {
		show = (int)LoginStates.Loading;
		
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("email", loginEmail);
		
		WWW www = form.Submit("player_email_password");
		yield return www;
		
		if (www.error != null) {
			message = "Connection Error.  Please try again in a second.";
			show = (int)LoginStates.RecoverPassword;
		} else if (form.OK()) {
			message = "Details on how to reset your password have been emailed to you.  Login:";
			show = (int)LoginStates.Login;
		} else {
			message = form.Error();
			show = (int)LoginStates.RecoverPassword;
		}
	}
	
	public IEnumerator ClickMakeAccount () {
		
		// Remembers whether the request came from the NewAccount or the NagGuest panel, so a
		// server rejection returns to the same panel.
		int targetpage = show;
		
		// A mismatch is caught locally with no request, and `show` is left unchanged, so the
		// current form stays up with the error message.
		if (loginPassword != loginPassword2) {
			message = "ERROR:  Your passwords do not match.";
			yield break;
		}
		
		show = (int)LoginStates.Loading;
		
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("email", loginEmail);
		// The server receives the MD5 of the password, the same transform `GetProfile` applies, so
		// the two stay consistent.
		form.AddField("password", Helpers.Md5Sum(loginPassword));
		form.AddField("name", loginName);
		if (nag)
			form.AddField("guesthash", Evvivan.instance.profile.hash);
		
		WWW www = form.Submit("player_create_profile");
		yield return www;

		flagName = false;
		flagEmail = false;
		
		if (www.error != null) {
			message = "Connection Error.  Please try again in a second.";
			show = (int)LoginStates.NewAccount;
		} else {
			string[] lines = form.GetLines();
			if (form.OK())
			{
				yield return StartCoroutine(GetProfile(lines[1], "", ""));
				if (Evvivan.instance.profile.online) {
					// Clears the guest cookie so a later `GetGuestProfile` will not reuse the
					// converted guest account.
					EvvivanCookies.Set("guest", "");
					EvvivanCookies.Set("hash", Evvivan.instance.profile.hash);
					if (nag)
						Evvivan.TrackPageview("/log/account/create/convert", "Log: Converted Guest Account");
					else
						Evvivan.TrackPageview("/log/account/create/named", "Log: Created Named Account");
					if (nag)
						Destroy(gameObject);
					else
						Global.instance.FlowTitle();
				} else {
					if (nag)
						message = "Connection trouble.  Try again later?";
					else
						SetOffline();
				}
			} else {
				message = form.Error();
				show = targetpage;
				// The first reply line carries the rejection code: "-1" tints the email field and
				// "-2" tints the username field.
				if (lines[0] == "-1")
					flagEmail = true;
				if (lines[0] == "-2")
					flagName = true;
			}
		}
	}
	
	public void ClickCreateAccount () {
		message = "Your account will track high scores, favorite screenshots, achievements, and more!";
		show = (int)LoginStates.NewAccount;
		flagName = false;
		flagEmail = false;
    }
	
	public void GUIRecover () {
		GUILayout.BeginArea(Helpers.RectCentered (windowWidth, windowHeight), "Recover Password", "window");
		GUILayout.BeginVertical("box", GUILayout.ExpandWidth(true), GUILayout.Height(42));
		GUILayout.Label(message);
		GUILayout.EndVertical();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Email:", GUILayout.Width(75));
		loginEmail = GUILayout.TextField(loginEmail, GUILayout.Width(inputWidth));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Send", GUILayout.Width(96)))
			StartCoroutine(ClickSendDetails());
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		if (GUILayout.Button("Back to Login"))
			ShowLogin();
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Play as Guest"))
			StartCoroutine(ClickGuest());
		if (GUILayout.Button("Create Account"))
			ClickCreateAccount();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
	
	public void GUINewAccount () {
		GUILayout.BeginArea(Helpers.RectCentered (windowWidth, windowHeight), "Create Account:", "window");
		GUILayout.BeginVertical("box", GUILayout.ExpandWidth(true), GUILayout.Height(42));
		GUILayout.Label(message);
		GUILayout.EndVertical();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Email:", GUILayout.Width(75));
		if (flagEmail)
			GUI.backgroundColor = colorFlag;
		loginEmail = GUILayout.TextField(loginEmail, GUILayout.Width(inputWidth));
		GUI.backgroundColor = Color.white;
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Username:", GUILayout.Width(75));
		if (flagName)
			GUI.backgroundColor = colorFlag;
		loginName = GUILayout.TextField(loginName, GUILayout.Width(inputWidth));
		GUI.backgroundColor = Color.white;
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Password:", GUILayout.Width(75));
		loginPassword = LayoutPasswordField(loginPassword, "*", GUILayout.Width(inputWidth));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Retype:", GUILayout.Width(75));
		loginPassword2 = LayoutPasswordField(loginPassword2, "*", GUILayout.Width(inputWidth));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Create New Account", GUILayout.Width(164)))
			StartCoroutine(ClickMakeAccount());
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Play as Guest"))
			StartCoroutine(ClickGuest());
		if (GUILayout.Button("Back to Login"))
			ClickBackToLogin();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}
	
	public void GUILogin () {
		GUILayout.BeginArea(Helpers.RectCentered (windowWidth, windowHeight), "Log In:", "window");
		GUILayout.BeginVertical("box", GUILayout.ExpandWidth(true), GUILayout.Height(42));
		GUILayout.Label(message);

		GUILayout.EndVertical();

		GUILayout.BeginHorizontal();
		GUILayout.Label("Email:", GUILayout.Width(75));
		GUI.SetNextControlName("login-email");
		loginEmail = GUILayout.TextField(loginEmail, GUILayout.Width(inputWidth));
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Password:", GUILayout.Width(75));
		GUI.SetNextControlName("login-password");
		loginPassword = LayoutPasswordField(loginPassword, "*", GUILayout.Width(inputWidth));

        GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Login", GUILayout.Width(96)))
			StartCoroutine(ClickLogin());
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		// With `failureCount` at 0 or 1 this button is hidden, so the recovery path appears only
		// after repeated failures.
		if (failureCount > 1)
			if (GUILayout.Button("Forgot Your Password?"))
				ClickRecoverPassword();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Play as Guest"))
			StartCoroutine(ClickGuest());
		if (GUILayout.Button("Create Account"))
			ClickCreateAccount();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
	}

	public static string LayoutPasswordField(string password, string maskChar, GUILayoutOption option) {
        string store;
        // During Repaint the field is given a string of mask characters of the same length, for
        // example "abc" becomes "***". On input events it gets the real text, so typing edits the
        // actual password.
        if (Event.current.type == EventType.Repaint)
        {
            store = "";
            for (int i = 0; i < password.Length; i++)
                store += maskChar;
        }
        else
        {
            store = password;
        }
        // Resetting `GUI.changed` makes the check below react only to this field, so the masked
        // repaint text is never copied back. It also drops any change flag raised earlier in the
        // same `OnGUI` pass.
        GUI.changed = false;
        store = GUILayout.TextField(store, option);
        if (GUI.changed) password = store;
		return password;
	}
	
	
	public IEnumerator GetGuestProfile () {
		
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("hash", EvvivanCookies.GetString("guest"));
		
		WWW www = form.Submit("player_get_guest");
		yield return www;

		Evvivan.instance.profile = new EvvivanProfile();
		
		if (www.error != null) {
			SetOffline();
		} else {
			if (form.OK()) {
				if (form.GetLineAsInt(1) == 1)
					Evvivan.TrackPageview("/log/account/create/guest", "Log: Created Guest Account");
				yield return StartCoroutine(GetProfile(form.GetLine(2), "", ""));
				// Set after `GetProfile`, because `GetProfile` replaces the profile object and
				// would discard an earlier flag.
				Evvivan.instance.profile.guest = true;
				EvvivanCookies.Set("guest", Evvivan.instance.profile.hash);
			} else {
				SetOffline();
			}
		}
	}
	
	/// <summary>
	/// Logs in either by a saved hash (with email and password empty) or by email and password
	/// (with hash empty). The reply is read line by line, and the profile is rebuilt from scratch
	/// each time.
	/// </summary>
	public IEnumerator GetProfile (string hash, string email, string password) {
		
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("hash", hash);
		form.AddField("email", email);
		form.AddField("password", Helpers.Md5Sum(password));
		
		WWW www = form.Submit("player_get_profile");
		yield return www;
		
		// A fresh profile is installed before the reply is checked, so nothing from a previous
		// login survives a failure.
		Evvivan.instance.profile = new EvvivanProfile();
		
		if (www.error != null) {
			SetOffline();
		} else {
			
			if (form.OK()) {
				
				string[] lines = form.GetLines();
				
				EvvivanProfile bp = Evvivan.instance.profile;
				bp.hash = lines[1];
				bp.name = lines[2];
				bp.password = lines[3];
				bp.email = lines[4];
				
				bp.online = true;

				EvvivanAchievements.instance.LoadAchievements(lines[5]);
				
				int profilesToRead = (lines.Length - 11) / 2;
				if (profilesToRead > 0) {
					for (int i = 0; i < profilesToRead; i ++)
						bp.SetString(lines[i * 2 + 12], lines[i * 2 + 13]);
				}
				
				new MessageEvvivanLogin(bp);
				
				// The hardware report is submitted without being awaited; its reply is never read.
				EvvivanForm hardwareLogForm = Evvivan.GetForm();
				hardwareLogForm.AddObject("hardware", new DataHardwareInfo());
				hardwareLogForm.Submit("player_hardware_log");
				
				
			} else if (form.NotOK()) {
				// Only an explicit server rejection sets the message; other non-OK replies leave
				// it unchanged.
				message = form.Error();
			}
			
		}

	}
}
