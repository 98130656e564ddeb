// Stand-in host API, GUI part (not Unity API): clicks, typing and hover for OnGUI controls, and the
// last frame's screen (the controls drawn in its Repaint pass).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class GuiControl
	{
		public string Kind = "";      // Label, Button, Window, TextField, Slider, SelectionGrid, DrawTexture, GUITexture, TextMesh
		public string Text = "";
		public string Image = "";     // texture name
		public string Tooltip = "";
		public string Style = "";
		public Rect Rect;             // its rect, or a nominal one inside its layout area
		public string Name = "";      // GUI.SetNextControlName
		public Color Tint = Color.white;   // GUI.backgroundColor when drawn

		public override string ToString()
		{
			StringBuilder b = new StringBuilder(Kind);
			if (Text.Length > 0) b.Append(" \"").Append(Text.Replace("\n", "\\n")).Append('"');
			if (Image.Length > 0) b.Append(" <").Append(Image).Append('>');
			if (Name.Length > 0) b.Append(" #").Append(Name);
			if (Style.Length > 0) b.Append(" [style ").Append(Style).Append(']');
			if (Tooltip.Length > 0) b.Append(" (").Append(Tooltip).Append(')');
			if (Tint != Color.white) b.Append(" {tint ").Append(Tint).Append('}');
			return b.ToString();
		}
	}

	public static partial class Host
	{
		public static List<GuiControl> Controls = new List<GuiControl>();

		// Clicks the first clickable control drawn next frame whose text, style name, tooltip or image
		// name is s; runs one Frame(). False (and the click is dropped) when no control took it.
		public static bool Click(string textOrStyleOrTooltip)
		{
			GuiFrame.pendingClick = textOrStyleOrTooltip;
			GuiFrame.clickTaken = false;
			try { Frame(); }
			finally { GuiFrame.pendingClick = null; }
			return GuiFrame.clickTaken;
		}

		// The next TextField (or slider / selection grid) named so by GUI.SetNextControlName, or drawn
		// right after a label with that text (a trailing ':' may be left out), returns text once.
		public static void Type(string control, string text)
		{
			GuiFrame.pendingTypes.Add(new KeyValuePair<string, string>(control, text ?? ""));
		}

		// GUI.tooltip becomes this tooltip when a control carrying it is drawn; null or "" hovers nothing.
		public static void Hover(string tooltip) { GuiFrame.hover = tooltip ?? ""; }

		public static string ScreenText()
		{
			StringBuilder b = new StringBuilder();
			foreach (GuiControl c in Controls) b.Append(c).Append('\n');
			return b.ToString();
		}

		static partial void ResetGui() { GuiFrame.Reset(); }
	}
}
