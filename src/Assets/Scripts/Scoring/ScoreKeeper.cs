/*
 * Persistent singleton that turns score events into points. Awake keeps the first instance,
 * destroys later copies, builds lookups for combos, descriptions and bonuses, then starts a new
 * game. ScoreEvent scales points by combo factors, rounds them to a multiple of normalize and
 * records the event in the game, level and combo. Update advances both clocks and counts combo
 * timers down.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[AddComponentMenu("Library/Scoring/Score Keeper")]
public class ScoreKeeper : MonoBehaviour {
	public bool debug = false;
	public int normalize = 50;
	public ScoreDisplayFormat defaultFormat = ScoreDisplayFormat.Default;
	public ScoreCombo[] combos = {new ScoreCombo()};
	public ScoreText[] descriptions;
	Hashtable descriptionsLookup = new Hashtable();
	public DataScoreBonus[] bonuses;
	Hashtable bonusesLookup = new Hashtable();
	[HideInInspector] public DataScores scoresGame;
	[HideInInspector] public DataScores scoresLevel;
	Hashtable comboLookup = new Hashtable();
	[HideInInspector] public GameObject manager;
	[HideInInspector] public string levelID = string.Empty;
	public static ScoreKeeper instance;
	public void Awake() {
		// A later ScoreKeeper destroys its whole game object, so the first instance stays across
		// scene loads.
		if(instance) {
			Destroy(gameObject);
		} else {
			DontDestroyOnLoad(this);
			instance = this;
			foreach(ScoreCombo combo in combos) {
				comboLookup[combo.type] = combo;
			}
			foreach(ScoreText text in descriptions) {
				// Keys have the form "type-variant"; an entry without a variant is stored as
				// "type-".
				descriptionsLookup[text.type + "-" + text.variant] = text;
			}
			foreach(DataScoreBonus bonus in bonuses) {
				bonusesLookup[bonus.name] = bonus;
				ScoreText text = new ScoreText();
				text.type = "bonus";
				text.variant = bonus.name;
				text.description = bonus.display;
				text.extra = bonus.description;
				// Bonus entries use the same key scheme and overwrite any configured ScoreText
				// with type "bonus" and the same variant.
				descriptionsLookup["bonus-" + bonus.name] = text;
			}
			// Both score sets must exist before Update and ScoreEvent use them.
			NewGame();
		}
	}
	public void Start() {
		Messenger.use.Listen("game", this);
	}
	public void NewGame() {
		scoresGame = new DataScores(this);
		NewLevel();
	}
	public void NewLevel() {
		// A new level resets combo counters and timers but leaves scoresGame intact.
		scoresLevel = new DataScores(this);
		foreach(ScoreCombo combo in combos) {
			combo.currentCombo = 0;
			combo.currentTime = 0.0f;
		}
	}
	public object GetCombo(string type) {
		return comboLookup[type];
	}
	public string GetDescription(string type) {
		return GetDescription(type, string.Empty);
	}
	public string GetDescription(string type, string variant) {
		ScoreText text = (ScoreText)descriptionsLookup[type + "-" + variant];
		if(text != null) {
			return text.description;
		}
		// With no entry, the text falls back to the capitalized variant, or to the type when the
		// variant is empty.
		return Helpers.Capitalize(variant != string.Empty ? variant : type);
	}
	public string GetExtraText(string type) {
		return GetExtraText(type, string.Empty);
	}
	public string GetExtraText(string type, string variant) {
		ScoreText text = (ScoreText)descriptionsLookup[type + "-" + variant];
		if(text != null) {
			return text.extra;
		}
		return string.Empty;
	}
	public DataScoreEvent ScoreEvent(string type, string variant, int points) {
		return ScoreEvent(type, variant, points, Vector3.zero);
	}
	public DataScoreEvent ScoreEvent(string type, string variant, int points, Vector3 position) {
		ScoreCombo combo = null;
		if(comboLookup[type] != null) {
			combo = (ScoreCombo)comboLookup[type];
			// The triggered combo gains its own time increase. Every other active combo gains that
			// amount times this combo's influenceOthers and its own influencedByOthers.
			combo.currentCombo += 1;
			float self = combo.GetTimeIncrease();
			combo.AddTime(self);
			float other = self * combo.influenceOthers;
			foreach(ScoreCombo c in combos) {
				if(c == combo) {
					continue;
				}
				if(c.currentCombo > 0) {
					c.AddTime(other * c.influencedByOthers);
				}
			}
			// The factor starts at this combo's same-type magnifier. For each other active combo
			// it adds that combo's outgoing magnifier times this combo's incoming one, then it is
			// raised to magnifierPow. Example: 1.5 plus 0.5×2 gives 2.5, and with pow 1, 100
			// points become 250 (the int cast truncates).
			float factor = combo.GetMagnifierSame();
			foreach(ScoreCombo c in combos) {
				if(c == combo) {
					continue;
				}
				if(c.currentCombo > 0) {
					factor += c.GetMagnifierToOthers() * combo.GetMagnifierFromOthers();
				}
			}
			factor = Mathf.Pow(factor, combo.magnifierPow);
			points = (int)(points * factor);
		} else if(type != "bonus") {
			Debug.LogWarning(string.Format("Tried to score an unknown combo type: '{0}'", type));
		}
		// Integer division then multiplication rounds toward zero: with 50, 137 points become 100.
		// A value of 0 disables this.
		if(normalize != 0) {
			points = points / normalize;
			points = points * normalize;
		}
		int comboCount = combo == null ? 0 : combo.currentCombo;
		DataScoreEvent scoreEvent = new DataScoreEvent(type, variant, points, comboCount, position, scoresLevel.time, scoresGame.time, levelID);
		scoresGame.AddEvent(scoreEvent);
		scoresLevel.AddEvent(scoreEvent);
		if(combo != null) combo.AddEvent(scoreEvent);
		return scoreEvent;
	}
	public DataScoreEvent Bonus(string name) {
		if(Global.instance.debug) Debug.Log("Scoring Bonus: " + name);
		DataScoreBonus bonus = (DataScoreBonus)bonusesLookup[name];
		// Bonus(name) scores nothing for unknown names, while Bonus(name, points) warns but still
		// scores.
		if(bonus == null) { 
			Debug.LogWarning("No bonus found: " + name);
			return null;
		} else {
			return Bonus(name, bonus.points);
		}
	}
	public DataScoreEvent Bonus(string name, int points) {
		if(bonusesLookup[name] == null) {
			Debug.LogWarning("Scoring an unknown bonus: " + name);
		}
		DataScoreEvent scoreEvent = ScoreEvent("bonus", name, points);
		return scoreEvent;
	}
	public void Update() {
		scoresLevel.time += Time.deltaTime;
		scoresGame.time += Time.deltaTime;
		foreach(ScoreCombo combo in combos) {
			float lastTime = combo.currentTime;
			combo.currentTime -= Time.deltaTime;
			if(combo.currentTime < 0) combo.currentTime = 0;
			// A combo ends only on the frame its timer drops from nonzero to zero. The manager
			// gets Score_ComboDone before the combo is Reset.
			if(!Mathf.Approximately(lastTime, 0.0f) && Mathf.Approximately(combo.currentTime, 0.0f)) {
				if(manager) manager.SendMessage("Score_ComboDone", combo, SendMessageOptions.DontRequireReceiver);
				combo.Reset();
			}
		}
		if(debug) ShowDebug();
	}
	public void SendLevelLog() {
		string log = string.Empty;
		// Each event's string is followed by "|", including the last one.
		foreach(DataScoreEvent o in scoresLevel.scoreEvents) {
			log += o.ToString() + "|";
		}
		EvvivanForm form = Evvivan.GetForm();
		form.AddField("scorelog", log);
		form.Submit("player_game_log");
	}
	public void ShowDebug() {
		// This does nothing unless the global debug flag is also set.
		if(!Global.instance.debug) return;
		DebugWatch.Begin("ScoreKeeper");
		DebugWatch.Add("Score Game", scoresGame.total);
		DebugWatch.Add("Score Level", scoresLevel.total);
		foreach(ScoreCombo combo in combos) {
			combo.ShowDebug();
		}
		DebugWatch.End();
		scoresGame.ShowDebug("ScoreKeeper Game");
		scoresLevel.ShowDebug("ScoreKeeper Level");
	}
	public void _NewGame(MessageNewGame msg) {
		NewGame();
	}
	public void _NewLevel(MessageNewLevel msg) {
		NewLevel();
	}
}
