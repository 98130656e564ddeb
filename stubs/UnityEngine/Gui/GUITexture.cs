// Stand-in for Unity's GUIElement and GUITexture (UnityEngine): a screen-space image component; enabled,
// visible ones are listed first on the frame's screen (kind GUITexture).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
