/*
 * Stateless helpers that the game calls one at a time; no method keeps data between calls. Both
 * public shuffles hand their list to one private Fisher-Yates loop, so their order follows the
 * seed of UnityEngine.Random. Most string output is built in the invariant culture, so numbers
 * read the same in any locale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

// Small shared helpers: formatting, shuffling, ranges, hashing.
public static class Helpers {
	
	public static Rect RectCentered(float width, float height) {
		// Works in screen pixels: a rect wider or taller than the screen gets a negative x or y
		// and overhangs both edges equally.
		return new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
	}
	
	// Lowercase hex md5 of the UTF-8 text.
	public static string Md5Sum(string text) {
		// MD5 always gives 16 bytes, so the result is 32 characters; "x2" pads each byte, so 0x0a
		// becomes "0a", not "a".
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		StringBuilder s = new StringBuilder();
		foreach (byte b in hash)
			s.Append(b.ToString("x2"));
		return s.ToString();
	}
	
	public static string GenericToString(object value) {
		// A null value gives "", and 1.5f gives "1.5" even where the comma is the decimal
		// separator.
		return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
	}
	
	public static void ShuffleArray(UnityScript.Lang.Array array) {
		Shuffle(array);
	}
	
	public static void ShuffleArrayList(ArrayList list) {
		Shuffle(list);
	}
	
	// In place, with UnityEngine.Random.
	static void Shuffle(IList list) {
		// Each step swaps slot i with a slot from 0 to i: the int Random.Range excludes its upper
		// bound, hence i + 1. Lists of zero or one item are left as they are.
		for (int i = list.Count - 1; i > 0; i--) {
			int j = UnityEngine.Random.Range(0, i + 1);
			object t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}
	
	public static int ParseInt(string text) {
		int n;
		// A failed parse leaves n at 0, so null, "", "abc" and an out-of-range "99999999999" all
		// give 0. Leading and trailing spaces are allowed, so " 12 " gives 12.
		int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n);
		return n;
	}
	
	public static string OrdinalSuffix(int n) {
		// The teens are checked first: 112 gives "th", 21 gives "st", and -3 is taken as 3 and
		// gives "rd".
		int tens = Math.Abs(n) % 100;
		if (tens >= 11 && tens <= 13) return "th";
		switch (Math.Abs(n) % 10) {
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
		}
	}
	
	// m:ss
	public static string FormatTime(float seconds) {
		// Negative times show as 0:00. Minutes are not capped, so 125.9 gives "2:05" and 3600
		// gives "60:00".
		int s = Mathf.Max(0, Mathf.FloorToInt(seconds));
		return string.Format("{0}:{1:00}", s / 60, s % 60);
	}
	
	// Whole dollars with thousands separators: $1,250 or -$300.
	public static string FormatMoney(float money) {
		// The format rounds to whole dollars, and the sign is added by hand because Abs drops it.
		// -300.4 gives "$300", then Round(-300.4) is -300, so "-$300"; -0.4 rounds to zero and
		// shows "$0" with no minus sign.
		string s = string.Format(CultureInfo.InvariantCulture, "${0:#,0}", Mathf.Abs(money));
		return Mathf.Round(money) < 0 ? "-" + s : s;
	}
	
	public static void HashtableAddTo(Hashtable table, object key, int amount) {
		object old = table[key];
		// A missing key starts from 0; a value stored under the key that is not a boxed int makes
		// the cast throw.
		table[key] = (old == null ? 0 : (int)old) + amount;
	}
	
	// 0 at a, 1 at b, clamped (a may be above b).
	public static float PercentInRange(float value, float a, float b) {
		return Mathf.Clamp01(PercentOverRange(value, a, b));
	}
	
	// 0 at a, 1 at b, and on past b; never below 0.
	public static float PercentOverRange(float value, float a, float b) {
		// When a equals b the range has no width, so it becomes a step: 1 from b upward, else 0.
		// Otherwise (15, 10, 20) gives 0.5, (25, 10, 20) gives 1.5, and a reversed range such as
		// (5, 10, 0) gives 0.5.
		if (a == b) return value >= b ? 1 : 0;
		return Mathf.Max(0, (value - a) / (b - a));
	}
	
	public static string Capitalize(string text) {
		if (string.IsNullOrEmpty(text)) return text;
		// Only the first character changes, in the current culture; the rest of the text is kept
		// as it is.
		return char.ToUpper(text[0]) + text.Substring(1);
	}
	
	public static string[] GetSortedHashtableKeys(Hashtable table) {
		// Keys of any type are turned into strings. The ordinal sort puts "B" before "a" and "10"
		// before "9".
		string[] keys = new string[table.Count];
		int i = 0;
		foreach (object key in table.Keys)
			keys[i++] = key.ToString();
		System.Array.Sort(keys, StringComparer.Ordinal);
		return keys;
	}
	
	// A copy of the texture tinted by color.
	public static Texture2D ShadeTexture(Texture2D texture, Color color) {
		// The source texture is left unchanged. Every channel, alpha included, is multiplied, so a
		// color with alpha 0.5 also halves the opacity.
		Color[] pixels = texture.GetPixels();
		for (int i = 0; i < pixels.Length; i++)
			pixels[i] *= color;
		Texture2D shaded = new Texture2D(texture.width, texture.height);
		shaded.SetPixels(pixels);
		shaded.Apply();
		return shaded;
	}
	
	// The path of the component's transform under root ("Hips/Spine/Head"), for Transform.Find.
	public static string GetFullName(Component component, Transform root) {
		string path = "";
		// The walk goes from the component upward and puts each name in front. The root itself is
		// left out, and a component on root gives "". If root is not an ancestor, the walk reaches
		// the top and the path names the topmost object.
		for (Transform t = component.transform; t != null && t != root; t = t.parent)
			path = path == "" ? t.name : t.name + "/" + path;
		return path;
	}
}
