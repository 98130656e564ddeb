// Stand-in for Unity's Event and EventType (UnityEngine IMGUI): GuiFrame sets the current pass type.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Layout = 8
	}

	public class Event
	{
		static readonly Event currentEvent = new Event();

		public EventType type = EventType.Layout;

		public static Event current { get { return currentEvent; } }
	}
}
