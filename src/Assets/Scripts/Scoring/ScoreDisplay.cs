/*
 * Holds one labelled score: the raw value, a name, free text and the value rendered as a string.
 * Every constructor goes through Initialize, which formats the value at once. FormatScore can be
 * called again to re-render rawValue.
 */
using UnityEngine;

[System.Serializable]
public class ScoreDisplay {
	public float rawValue;
	public string score;
	public string name;
	public string text;
	public ScoreDisplay(float value, string name, string text, ScoreDisplayFormat format) {
		Initialize(value, name, text, format);
	}
	public ScoreDisplay(float value, string name) {
		Initialize(value, name, string.Empty, ScoreDisplayFormat.Default);
	}
	public ScoreDisplay(float value, string name, string text) {
		Initialize(value, name, text, ScoreDisplayFormat.Default);
	}
	void Initialize(float value, string name, string text, ScoreDisplayFormat format) {
		rawValue = value;
		this.name = name;
		this.text = text;
		FormatScore(format);
	}
	public void FormatScore(ScoreDisplayFormat format) {
		// Default falls back to comma grouping, so 1234567 gives "1,234,567".
		if(format == ScoreDisplayFormat.Default) {
			format = ScoreDisplayFormat.Commas;
		}
		if(format == ScoreDisplayFormat.Commas) {
			score = string.Format("{0:#,0}", rawValue);
		} else if(format == ScoreDisplayFormat.Money) {
			score = Helpers.FormatMoney(rawValue);
		} else if(format == ScoreDisplayFormat.Time) {
			score = Helpers.FormatTime(rawValue);
		} else if(format == ScoreDisplayFormat.Percent) {
			// Percent expects a fraction: 0.1234 becomes "12.34%".
			score = string.Format("{0:0.00}%", rawValue * 100);
		}
	}
}
