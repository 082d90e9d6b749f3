// Stand-in for Unity's immediate-mode GUI, written for running SuperGrav outside Unity; not Unity's code.
// Nothing is drawn and no button is ever clicked.
using System;

namespace UnityEngine
{
	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		public static bool Button(Rect position, string text) { return false; }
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
