// Stand-in for Unity's GUITexture (UnityEngine): a screen-space image component; enabled,
// visible ones are listed first on the frame's screen (kind GUITexture).
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
