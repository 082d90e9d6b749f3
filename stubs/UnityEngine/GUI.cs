// Stand-in for Unity's immediate-mode GUI, written for running SuperGrav outside Unity; not Unity's code.
// Nothing is drawn; a button is clicked, as Unity takes a touch as a click, in the frame in which a touch ends,
// or mouse button 0 is released, inside its rect (GUI coordinates: origin top left).
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		public static bool Button(Rect position, string text)
		{
			if (text.Trim().Length > 0)
			{
				Host.GuiButtons.Add(text.Trim().Replace('\n', ' ') + " " + (int)(position.x + position.width / 2) + "," + (int)(Screen.height - position.y - position.height / 2));
			}
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Ended && Inside(position, touch.position)) return true;
			}
			return Input.GetMouseButtonUp(0) && Inside(position, Input.mousePosition);
		}

		static bool Inside(Rect r, Vector2 screenPoint)
		{
			float y = Screen.height - screenPoint.y;
			return screenPoint.x >= r.x && screenPoint.x < r.x + r.width && y >= r.y && y < r.y + r.height;
		}

		public static void Label(Rect position, string text) { }
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
	}

	[Serializable]
	public class GUIStyle
	{
		public int fontSize;
		public RectOffset border = new RectOffset();
		public GUIStyleState focused = new GUIStyleState();
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
	}

	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
	}
}
