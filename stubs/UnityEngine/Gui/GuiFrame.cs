// Stand-in for Unity's GUI event loop (UnityEngine internals): runs the OnGUI passes of a frame,
// applies the host's clicks, typing and hover, and records the Repaint pass as the frame's screen.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class GuiFrame
	{
		internal static List<GuiControl> screen = new List<GuiControl>();
		internal static string pendingClick;          // Host.Click text/style/tooltip, taken once
		internal static bool clickTaken;
		internal static readonly List<KeyValuePair<string, string>> pendingTypes = new List<KeyValuePair<string, string>>();
		internal static string hover = "";            // Host.Hover tooltip
		internal static string nextName = "";         // GUI.SetNextControlName
		internal static string lastLabel;             // text of the label drawn just before (same group)
		static readonly Stack<KeyValuePair<Rect, float>> areas = new Stack<KeyValuePair<Rect, float>>();
		static Rect area;
		static float cursor;

		// Called by the core once per frame in the OnGUI phase.
		internal static void Run(System.Action drawAll)
		{
			if (pendingClick != null || pendingTypes.Count > 0)
			{
				Pass(EventType.Layout, drawAll);
				// Unity sends MouseDown before MouseUp and one KeyDown per key. Here one pass
				// stands for the whole click or all the typing, so a frame with both runs only
				// MouseUp, which Typed also accepts.
				Pass(pendingClick != null ? EventType.MouseUp : EventType.KeyDown, drawAll);
			}
			Pass(EventType.Layout, drawAll);
			screen = new List<GuiControl>();
			AddGuiTextures();
			AddTextMeshes();
			Pass(EventType.Repaint, drawAll);
			Host.Controls = screen;
		}

		static void Pass(EventType type, System.Action drawAll)
		{
			Event.current.type = type;
			GUI.tooltip = "";
			GUI.changed = false;
			GUI.enabled = true;
			GUI.matrix = Matrix4x4.identity;
			nextName = "";
			lastLabel = null;
			areas.Clear();
			area = new Rect(0, 0, Screen.width, Screen.height);
			cursor = 0;
			try { drawAll(); }
			finally { Event.current.type = EventType.Layout; }
		}

		static void AddGuiTextures()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(GUITexture)))
			{
				GUITexture g = o as GUITexture;
				if (g != null && g.enabled && g.color.a > 0)
					screen.Add(new GuiControl { Kind = "GUITexture", Image = g.texture != null ? g.texture.name : "", Text = "", Tooltip = "", Style = "" });
			}
		}

		// 3D text (score popups) listed as the camera would show it: each live TextMesh whose renderer is on.
		static void AddTextMeshes()
		{
			foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
				if (t.renderer == null || t.renderer.enabled)
					screen.Add(new GuiControl { Kind = "TextMesh", Text = t.text });
		}

		internal static void Reset()
		{
			screen = new List<GuiControl>();
			Host.Controls = screen;
			pendingClick = null;
			clickTaken = false;
			pendingTypes.Clear();
			hover = "";
			nextName = "";
			lastLabel = null;
			areas.Clear();
			Event.current.type = EventType.Layout;
			GUI.ResetValues();
		}

		// ---- helpers used by GUI / GUILayout ----

		internal static bool Repainting { get { return Event.current.type == EventType.Repaint; } }

		internal static string Name()
		{
			string n = nextName;
			nextName = "";
			return n;
		}

		// Records a drawn control (Repaint pass only) and sets GUI.tooltip when it is the hovered one.
		internal static void Draw(string kind, GUIContent c, GUIStyle style, Rect rect, string name = "")
		{
			string tip = c != null && c.tooltip != null ? c.tooltip : "";
			// Unity sets GUI.tooltip from the control under the mouse. Here a control counts as
			// hovered when its tooltip equals Host.Hover's, wherever it is drawn.
			if (tip.Length > 0 && tip == hover) GUI.tooltip = tip;
			if (!Repainting) return;
			screen.Add(new GuiControl
			{
				Kind = kind,
				Text = c != null && c.text != null ? c.text : "",
				Image = c != null && c.image != null ? c.image.name : "",
				Tooltip = tip,
				Style = style != null && style.name != null ? style.name : "",
				Rect = rect,
				Name = name ?? "",
				Tint = GUI.backgroundColor
			});
		}

		// True (once) when the pending host click matches this clickable control.
		internal static bool Click(GUIContent c, GUIStyle style)
		{
			string s = pendingClick;
			if (s == null || s.Length == 0 || Event.current.type != EventType.MouseUp || !GUI.enabled) return false;
			if (c != null && (s == c.text || s == c.tooltip || (c.image != null && s == c.image.name))
				|| style != null && s == style.name)
			{
				pendingClick = null;
				clickTaken = true;
				GUI.changed = true;
				return true;
			}
			return false;
		}

		// The text the host typed into the field named (or labelled) so, once; else null.
		internal static string Typed(string name)
		{
			if (Event.current.type != EventType.KeyDown && Event.current.type != EventType.MouseUp) return null;
			for (int i = 0; i < pendingTypes.Count; i++)
			{
				string k = pendingTypes[i].Key;
				if (name.Length > 0 && k == name || lastLabel != null && Same(k, lastLabel))
				{
					string text = pendingTypes[i].Value;
					pendingTypes.RemoveAt(i);
					GUI.changed = true;
					return text;
				}
			}
			return null;
		}

		static bool Same(string a, string b)
		{
			char[] trim = { ' ', ':', '\t', '\n' };
			return string.Equals(a.Trim(trim), b.Trim(trim), System.StringComparison.OrdinalIgnoreCase);
		}

		// Nominal layout: controls stack down the current area (layout is not computed).
		internal static Rect NextRect(GUILayoutOption[] options)
		{
			float w = area.width, h = 20;
			if (options != null)
				foreach (GUILayoutOption o in options)
				{
					if (o.kind == GUILayoutOption.Kind.Width) w = o.value;
					else if (o.kind == GUILayoutOption.Kind.Height) h = o.value;
				}
			Rect r = new Rect(area.x, area.y + cursor, w, h);
			cursor += h;
			return r;
		}

		internal static void Space(float pixels) { cursor += pixels; }

		internal static void Group() { lastLabel = null; }

		internal static void BeginArea(Rect r)
		{
			areas.Push(new KeyValuePair<Rect, float>(area, cursor));
			area = r;
			cursor = 0;
			lastLabel = null;
		}

		internal static void EndArea()
		{
			if (areas.Count == 0) return;
			KeyValuePair<Rect, float> outer = areas.Pop();
			area = outer.Key;
			cursor = outer.Value;
			lastLabel = null;
		}
	}
}
