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

	// As if the program were started (again) with its data in path, straight into the front end.
	public static GameData StartFrontEnd(string path, params string[] controllers)
	{
		Restart(path);
		if (controllers.Length > 0)
		{
			UnityEngine.Host.SetJoystickNames(controllers);
		}
		UnityEngine.Host.LoadFirstScene("FrontEnd");
		Program.Run(2);
		return GameData.Instance;
	}

	// Commands as the example reads them from standard input.
	public static void Commands(params string[] lines)
	{
		foreach (string line in lines)
		{
			Xunit.Assert.True(Program.Command(line), line);
		}
	}
}
