// Stand-in for Unity's GUI and GUIUtility (UnityEngine IMGUI): controls are recorded on the frame's
// screen (GuiFrame); buttons take the host's clicks; colours, matrix, skin and depth are kept as values.
namespace UnityEngine
{
	public class GUI
	{
		static GUISkin skinValue, defaultSkin;

		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static bool enabled = true;
		public static bool changed;
		public static string tooltip = "";

		public static GUISkin skin
		{
			get
			{
				if (skinValue != null) return skinValue;
				if (defaultSkin == null) defaultSkin = GUISkin.CreateDefault();
				return defaultSkin;
			}
			set { skinValue = value; }
		}

		/// <summary>
		/// Unity's GUI has no such member. This stub uses it to put every static GUI value back to
		/// its starting state, including the lazily made default skin.
		/// </summary>
		internal static void ResetValues()
		{
			skinValue = null;
			defaultSkin = null;
			color = backgroundColor = contentColor = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
			enabled = true;
			changed = false;
			tooltip = "";
		}

		public static void SetNextControlName(string name) { GuiFrame.nextName = name ?? ""; }

		public static void Label(Rect position, string text) { Label(position, new GUIContent(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			GuiFrame.Draw("Label", content, style, position);
		}

		public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), skin.button); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image), skin.button); }
		public static bool Button(Rect position, GUIContent content) { return Button(position, content, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			GuiFrame.Draw("Button", content, style, position, GuiFrame.Name());
			return GuiFrame.Click(content, style);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			GuiFrame.Draw("DrawTexture", new GUIContent(image), null, position);
		}
	}

	public class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.identity, new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(new Vector3(-p.x, -p.y, 0), Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
