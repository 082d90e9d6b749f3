// Records the title demo, the one demo that the game's menus cannot make (its level set is Invalid, so F6 does not save it):
// a one-player Pod Hunter game in the TitleDemo scene, played by the commands read from standard input (as the example reads them),
// saved with the game's own ReplayManager.SaveReplay.
//   dotnet run example/Demos/Record.cs -- example/Demos/TitleDemo.rpl < example/Demos/TitleDemo.txt
#:project ../SuperGrav.Example.csproj
#:property EnableUnsafeBinaryFormatterSerialization=true
#:property Nullable=disable
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Record
{
	public static void Main(string[] args)
	{
		string path = Path.Combine(Path.GetTempPath(), "SuperGravRecord", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		Host.PersistentDataPath = path;
		FrontEndScenes.RegisterAll();
		Host.SetJoystickNames("Keyboard");
		Host.LoadFirstScene("FrontEnd");
		Program.Run(2);

		GameData gameData = GameData.Instance;
		gameData.gameSetupFrontEnd.gameMode = GameMode.PodHunter;
		gameData.gameSetupFrontEnd.levelSet = LevelSet.Invalid;
		gameData.gameSetupFrontEnd.levelIndex = 0;
		gameData.gameSetupFrontEnd.numPlayers = 1;
		gameData.gameSetupFrontEnd.numPodsToCollect = 3;
		gameData.gameSetupFrontEnd.enemiesSetting = EnemiesSetting.Off;
		SceneManager.LoadScene("TitleDemo");
		Program.Run(1);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length > 0 && !line.StartsWith("#") && Program.Command(line))
			{
				Console.WriteLine(Program.Status());
			}
		}
		GameEngine engine = UnityEngine.Object.FindObjectOfType<GameEngine>();
		ReplayManager.SaveReplay(Path.GetFullPath(args[0]), engine.replayManager.GetCopyOfCurrentReplay());
		Console.WriteLine("saved " + args[0] + (Host.Errors.Count > 0 ? ", errors: " + Host.Errors.Count : ""));
	}
}
