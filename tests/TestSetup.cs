[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as the example does: the stand-in's host reset, the settings in a new temporary folder,
// every scene and resource registered and one controller named "Keyboard".
public static class TestSetup
{
	public static string Start()
	{
		string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "SuperGravTests", System.Guid.NewGuid().ToString("N"));
		Restart(path);
		return path;
	}

	// As if the program were started again: everything goes but the settings folder.
	public static void Restart(string path)
	{
		UnityEngine.Host.Reset();
		System.IO.Directory.CreateDirectory(path);
		UnityEngine.Host.PersistentDataPath = path;
		FrontEndScenes.RegisterAll();
		UnityEngine.Host.SetJoystickNames("Keyboard");
	}
}
