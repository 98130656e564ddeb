// Stand-in for Unity's GUILayout, GUILayoutOption and GUILayoutUtility (UnityEngine IMGUI): controls are
// recorded like GUI's; layout is not computed (rects stack nominally down the current area).
namespace UnityEngine
{
	public class GUILayoutOption
	{
		internal enum Kind { Width, Height, ExpandWidth }
		internal readonly Kind kind;
		internal readonly float value;
		internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
	}

	public class GUILayoutUtility
	{
		/// <summary>
		/// Content and style play no part in the size here; Unity measures the content with the
		/// style to size the rect.
		/// </summary>
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			return GuiFrame.NextRect(options);
		}
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0); }

		// Areas: one with content is recorded as a Window (title, style).
		public static void BeginArea(Rect screenRect) { GuiFrame.BeginArea(screenRect); }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, new GUIContent(text), style); }
		public static void BeginArea(Rect screenRect, GUIContent content, GUIStyle style)
		{
			GuiFrame.Draw("Window", content, style, screenRect);
			GuiFrame.BeginArea(screenRect);
		}
		public static void EndArea() { GuiFrame.EndArea(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { GuiFrame.Group(); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { GuiFrame.Group(); }
		public static void EndHorizontal() { GuiFrame.Group(); }
		public static void BeginVertical(params GUILayoutOption[] options) { GuiFrame.Group(); }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { GuiFrame.Group(); }
		public static void EndVertical() { GuiFrame.Group(); }

		/// <summary>
		/// Always returns the position passed in, so nothing ever scrolls; Unity returns the
		/// position as changed by the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			GuiFrame.Group();
			return scrollPosition;
		}
		public static void EndScrollView() { GuiFrame.Group(); }

		public static void Space(float pixels) { GuiFrame.Space(pixels); }
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), GUI.skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), GUI.skin.label, options); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(content, GUI.skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiFrame.Draw("Label", content, style, GuiFrame.NextRect(options));
			GuiFrame.lastLabel = content != null ? content.text : null;
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), GUI.skin.button, options); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image), GUI.skin.button, options); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GuiFrame.Draw("Button", content, style, GuiFrame.NextRect(options), GuiFrame.Name());
			return GuiFrame.Click(content, style);
		}

		// Returns the text the host typed into it (Host.Type by control name or preceding label), once.
		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, GUI.skin.textField, options); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			string name = GuiFrame.Name();
			string typed = GuiFrame.Typed(name);
			if (typed != null) text = typed;
			GuiFrame.Draw("TextField", new GUIContent(text), style, GuiFrame.NextRect(options), name);
			GuiFrame.lastLabel = null;
			return text ?? "";
		}

		// Host.Type(label or name, "0.5") sets it.
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			string name = GuiFrame.Name();
			string typed = GuiFrame.Typed(name);
			float v;
			if (typed != null && float.TryParse(typed, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
				value = Mathf.Clamp(v, Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
			GuiFrame.Draw("Slider", new GUIContent(value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)), GUI.skin.horizontalSlider, GuiFrame.NextRect(options), name);
			GuiFrame.lastLabel = null;
			return value;
		}

		// Entries are clicked by text (Host.Click), or chosen by Host.Type(label or name, entry text).
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			string name = GuiFrame.Name();
			string typed = GuiFrame.Typed(name);
			GUIStyle style = GUI.skin.button;
			for (int i = 0; i < texts.Length; i++)
			{
				GUIContent c = new GUIContent(texts[i]);
				if (typed == texts[i] || GuiFrame.Click(c, null))
				{
					typed = null;
					selected = i;
					GUI.changed = true;
				}
			}
			// All entries are recorded in one row joined by "|", with the selected one in
			// brackets. xCount is ignored, unlike Unity, which lays the entries out xCount per
			// row.
			string shown = "";
			for (int i = 0; i < texts.Length; i++)
				shown += (i > 0 ? "|" : "") + (i == selected ? "[" + texts[i] + "]" : texts[i]);
			GuiFrame.Draw("SelectionGrid", new GUIContent(shown), style, GuiFrame.NextRect(options), name);
			GuiFrame.lastLabel = null;
			return selected;
		}
	}
}
