// Stand-in for Unity's Application, Time, Screen, Debug and Assert, written for running SuperGrav outside Unity; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string persistentPath;

		// A folder the host (or a test) may set; by default one under the user's local application data.
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
					persistentPath = Path.Combine(local, "SuperGrav");
				}
				Directory.CreateDirectory(persistentPath);
				return persistentPath;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { Host.RequestQuit(); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.FrameTime; } }
		public static float fixedTime { get { return Host.time; } }
		public static int frameCount { get { return Host.frameCount; } }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		static Resolution current;
		static float screenDpi;

		static Screen() { Reset(); }

		internal static void Reset()
		{
			current = new Resolution { width = 1280, height = 720, refreshRate = 60 };
			screenDpi = 96f;
			fullScreen = false;
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		public static int width { get { return current.width; } }
		public static int height { get { return current.height; } }
		public static float dpi { get { return screenDpi; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get { return current; } }
		public static Resolution[] resolutions { get { return new Resolution[] { current }; } }

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			current.width = width;
			current.height = height;
			current.refreshRate = preferredRefreshRate;
			fullScreen = fullscreen;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void Break() { }

		static void Write(string kind, object message)
		{
			if (Host.Log != null) Host.Log.WriteLine(kind + message);
		}
	}
}

namespace UnityEngine.Assertions
{
	// As in Unity by default, a failed assertion is logged as an error and the game goes on.
	public static class Assert
	{
		public static void IsTrue(bool condition, string message)
		{
			if (!condition) Debug.LogError("Assertion failed. " + message);
		}
	}
}
