using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Replays as ReplayManager records and plays them: at game over (R), saved with F6 and loaded with F9,
// saved for a new record as the Save Replays option says, and the demos shipped in example/Demos.
public class ReplayTests
{
	// Mission 1, one player on the keyboard: a crate taken home, firing on the way; Race 1, one lap.
	static readonly string[] missionCommands = { "hold I 12", "hold D 6", "W", "hold I 25", "hold A 6", "wait 300", "hold I 12", "hold A 6", "W", "hold I 25", "hold D 6", "wait 300" };
	static readonly string[] raceCommands = { "wait 150", "hold I 100", "wait 20", "wait 600" };

	static GameEngine Play(GameMode gameMode, LevelSet levelSet, int wait = 200)
	{
		GameData gameData = GameData.Instance;
		gameData.gameSetupFrontEnd.gameMode = gameMode;
		gameData.gameSetupFrontEnd.levelSet = levelSet;
		gameData.gameSetupFrontEnd.levelIndex = 0;
		gameData.gameSetupFrontEnd.numPlayers = 1;
		gameData.gameSetupFrontEnd.numLapsInRace = 1;
		Host.LoadFirstScene(GameData.levelSetLevelPrefix[(int)levelSet] + 1);
		Program.Run(1);
		GameEngine engine = Object.FindObjectOfType<GameEngine>();
		TestSetup.Commands(gameMode == GameMode.Race ? raceCommands : missionCommands);
		TestSetup.Commands("wait " + wait);
		Assert.Equal(GameState.GameOver, engine.gameState);
		return engine;
	}

	// What a replay must bring back: the game's state and times, each ship, enemy and pod.
	static string State(GameEngine engine)
	{
		string s = engine.gameState + " race time " + engine.raceTime + " mission " + engine.currentMissionRecord.score + " stars " + engine.currentMissionRecord.stars;
		foreach (Ship ship in engine.shipManager.activeShips)
		{
			Player player = GameData.players[(int)ship.playerIndex];
			s += " | ship " + ship.px + "," + ship.py + " v " + ship.vx + "," + ship.vy + " angle " + ship.angle + " lives " + ship.lives + " score " + player.levelScore
				+ " lap " + ship.lap + " time " + ship.raceTime + " crates " + ship.numCratesReturnedToBase + " " + player.gameResult;
		}
		s += " | enemies" + string.Concat(engine.enemyManager.enemies.Select(e => " " + e.px + "," + e.py + (e.alive ? "" : " dead")));
		s += " | pods" + string.Concat(engine.podManager.podArray.Select(p => " " + p.x + "," + p.y + " " + p.podState));
		return s;
	}

	// Runs the replay up to the frame the game was left at.
	static void ReplayTo(GameEngine engine, int frame)
	{
		for (int i = 0; i < 5000 && engine.frame < frame; i++)
		{
			Program.Run(1);
		}
		Assert.Equal(frame, engine.frame);
	}

	[Theory]
	[InlineData(GameMode.MissionCoop, LevelSet.Mission)]
	[InlineData(GameMode.Race, LevelSet.Race)]
	public void ARecordedGameReplaysToTheSameEndState(GameMode gameMode, LevelSet levelSet)
	{
		TestSetup.Start();
		UnityEngine.Random.InitState(1);
		GameEngine engine = Play(gameMode, levelSet);
		string end = State(engine);
		int frame = engine.frame;

		UnityEngine.Random.InitState(2);
		TestSetup.Commands("R");
		Assert.True(engine.replayManager.ReplayIsRunning());
		Assert.False(engine.replayManager.ReplayIsDemo());
		Assert.True(engine.frame < 5);
		ReplayTo(engine, frame);
		Assert.Equal(end, State(engine));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AReplaySavedWithF6IsLoadedWithF9InALaterRun()
	{
		string path = TestSetup.Start();
		GameEngine engine = Play(GameMode.MissionCoop, LevelSet.Mission, 0);
		TestSetup.Commands("F6");
		string end = State(engine);
		int frame = engine.frame;
		Assert.True(File.Exists(Path.Combine(path, "UserReplay.rpl")));

		TestSetup.StartFrontEnd(path);
		TestSetup.Commands("F9");
		Assert.Equal("Mission1", Host.ActiveSceneName);
		engine = Object.FindObjectOfType<GameEngine>();
		Assert.True(engine.replayManager.ReplayIsRunning());
		Assert.False(engine.replayManager.ReplayIsDemo());
		ReplayTo(engine, frame);
		Assert.Equal(end, State(engine));
		TestSetup.Commands("wait 200");
		Assert.Equal("FrontEnd", Host.ActiveSceneName);
		Assert.Empty(Host.Errors);
	}

	// A new top record saves Mission1.rpl (Small: as the replay is small) or, Off, deletes the one there was.
	[Theory]
	[InlineData(ReplaySaveSetting.Off)]
	[InlineData(ReplaySaveSetting.Small)]
	[InlineData(ReplaySaveSetting.All)]
	public void TheRecordReplayIsSavedAsTheSaveReplaysOptionSays(ReplaySaveSetting setting)
	{
		string path = TestSetup.Start();
		string file = Path.Combine(path, "Mission1.rpl");
		File.WriteAllBytes(file, new byte[1]);
		GameData gameData = TestSetup.StartFrontEnd(path);
		gameData.replaySaveSetting = setting;

		GameEngine engine = Play(GameMode.MissionCoop, LevelSet.Mission);
		Assert.True(engine.currentMissionRecordIsNewRecord);
		Assert.Equal(setting != ReplaySaveSetting.Off, File.Exists(file));
		Assert.Equal(setting != ReplaySaveSetting.Off, gameData.missionReplayIsAvailable[0]);
		if (setting != ReplaySaveSetting.Off)
		{
			Assert.True(gameData.LoadReplayTempData(file));
			Assert.Equal(LevelSet.Mission, GameData.replayTempData.gameSetup.levelSet);
		}
		Assert.Empty(Host.Errors);
	}

	// Left idle, the front end plays the first attract demo, the title demo (level set Invalid, so in TitleDemo), and comes back through the title screen.
	[Fact]
	public void AShippedDemoLoadsAndPlaysWhenTheFrontEndIsLeftIdle()
	{
		GameData gameData = TestSetup.StartFrontEnd(TestSetup.Start());
		Program.Run(gameData.attractModeTimeoutShort);
		Assert.Equal("TitleDemo", Host.ActiveSceneName);
		GameEngine engine = Object.FindObjectOfType<GameEngine>();
		TestSetup.Commands("wait 1");
		Assert.True(engine.replayManager.ReplayIsDemo());
		Assert.Equal(LevelSet.Invalid, engine.gameSetup.levelSet);
		Assert.Equal(1, gameData.attractModeDemoIndex);

		for (int i = 0; i < 2000 && engine.gameState < GameState.GameOver; i++)
		{
			Program.Run(1);
		}
		Assert.Equal(0, engine.shipManager.shipArray[0].numPodsStillToCollect);
		Assert.Equal(GameResult.First, GameData.players[0].gameResult);
		for (int i = 0; i < 2000 && Host.ActiveSceneName == "TitleDemo"; i++)
		{
			Program.Run(1);
		}
		Assert.Equal("TitleScreen", Host.ActiveSceneName);
		Assert.Empty(Host.Errors);
	}

	// At the end of the credits the next post-credits demo plays: one with a level set loads its level, as the attract demos do.
	[Fact]
	public void APostCreditsDemoWithALevelSetPlaysInItsLevel()
	{
		GameData gameData = TestSetup.StartFrontEnd(TestSetup.Start());
		FrontEndGUI frontEnd = Object.FindObjectOfType<FrontEndGUI>();
		frontEnd.demoReplaysPrefab.postCreditsDemoReplays = frontEnd.demoReplaysPrefab.missionDemoReplays;
		TestSetup.Commands("DownArrow", "DownArrow", "DownArrow", "DownArrow", "Return");
		Assert.Equal(FrontEndGUI.Menu.CreditsMenu, gameData.menuStack[gameData.menuStackDepth]);
		for (int i = 0; i < 1500 && Host.ActiveSceneName == "FrontEnd"; i++)
		{
			Host.PressKey(KeyCode.UpArrow);
			Program.Run(1);
		}
		Host.ReleaseKey(KeyCode.UpArrow);
		Assert.Equal("Mission1", Host.ActiveSceneName);
		TestSetup.Commands("wait 1");
		Assert.True(Object.FindObjectOfType<GameEngine>().replayManager.ReplayIsDemo());
		Assert.Equal(FrontEndGUI.Menu.MainMenu, gameData.menuStack[gameData.menuStackDepth]);
		Assert.Empty(Host.Errors);
	}
}
