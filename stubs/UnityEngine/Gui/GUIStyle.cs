// Stand-in for Unity's GUIStyle, GUISkin and GUIContent (UnityEngine IMGUI): styles are known by name
// (a string converts to the current skin's style of that name); nothing is measured or drawn.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";

		public static GUIContent none { get { return new GUIContent(); } }

		public GUIContent() { }
		public GUIContent(string text) : this(text, null, "") { }
		public GUIContent(Texture image) : this("", image, "") { }
		public GUIContent(string text, Texture image) : this(text, image, "") { }
		public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
		public GUIContent(Texture image, string tooltip) : this("", image, tooltip) { }
		public GUIContent(string text, Texture image, string tooltip)
		{
			this.text = text ?? "";
			this.image = image;
			this.tooltip = tooltip ?? "";
		}
		public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) { }
	}

	public class GUIStyle
	{
		public string name = "";

		public static GUIStyle none { get { return new GUIStyle(); } }

		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { name = other != null ? other.name : ""; }

		// As in Unity: a style name stands for the current skin's style of that name.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }

		public override string ToString() { return name; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };

		internal static GUISkin CreateDefault() { return new GUISkin { name = "GameSkin" }; }

		GUIStyle[] Builtin()
		{
			return new[] { box, button, label, textField, textArea, window, horizontalSlider };
		}

		/// <summary>
		/// Only the seven styles above are searched. Unity's skin also holds toggle, scrollbar and
		/// custom styles.
		/// </summary>
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in Builtin())
				if (s != null && string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}

		// Unity logs a missing style and draws nothing; here the name is kept so the screen shows it.
		public GUIStyle GetStyle(string styleName)
		{
			return FindStyle(styleName) ?? new GUIStyle { name = styleName ?? "" };
		}
	}
}
