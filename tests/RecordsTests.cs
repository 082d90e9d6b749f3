using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RecordsTests
{
	static MissionRecord Mission(int score, int stars, string gamerTags)
	{
		MissionRecord record;
		record.score = score;
		record.stars = stars;
		record.numPlayers = 1;
		record.gamerTags = gamerTags;
		return record;
	}

	static RaceRecord Race(int raceTime, string gamerTag)
	{
		RaceRecord record;
		record.raceTime = raceTime;
		record.gamerTag = gamerTag;
		record.numPlayers = 1;
		record.gamerTags = null;
		return record;
	}

	static string Menu(GameData gameData)
	{
		FrontEndGUI.Menu menu = gameData.menuStack[gameData.menuStackDepth];
		return menu + " " + gameData.menuItemHighlighted[(int)menu];
	}

	// Moves the highlight down to the item and selects it.
	static void Select(GameData gameData, int item)
	{
		for (int i = 0; i < 10 && gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] != item; i++)
		{
			Program.Command("DownArrow");
		}
		Program.Command("Return");
	}

	// From the main menu: one player, Race, Race 1, three laps, start.
	static GameEngine StartRace1(GameData gameData)
	{
		Select(gameData, 0);
		Select(gameData, 0);
		Select(gameData, 0);
		Select(gameData, 1);
		Select(gameData, 0);
		Assert.Equal("LevelMenu 3", Menu(gameData));
		Assert.Equal(3, gameData.gameSetupFrontEnd.numLapsInRace);
		Select(gameData, 3);
		Select(gameData, 0);
		Assert.Equal("Race1", Host.ActiveSceneName);
		return Object.FindObjectOfType<GameEngine>();
	}

	// Player 1 flies up through the three gates and drops back below the first, three times, then lands.
	static Ship FlyRace(GameEngine engine)
	{
		Ship ship = engine.shipManager.shipArray[0];
		bool up = true;
		for (int i = 0; i < 6000 && engine.gameState < GameState.GameOver; i++)
		{
			if (engine.gameState == GameState.WaitingForStart || engine.gameState == GameState.GameOn)
			{
				up = up ? ship.y < 165 : ship.y < 40;
				bool thrust = ship.HasFinished() ? ship.vy < -700 : up || ship.vy < -2000;
				if (thrust)
				{
					Host.PressKey(KeyCode.I);
				}
				else
				{
					Host.ReleaseKey(KeyCode.I);
				}
			}
			Program.Run(1);
		}
		Host.ReleaseKey(KeyCode.I);
		return ship;
	}

	[Fact]
	public void RecordsArePostedInOrderWithOneEntryPerNameAndKeptInRecordsDat()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);

		Assert.Equal(0, gameData.PostMissionRecord(LevelSet.Mission, 2, Mission(500, 1, "Ann")));
		Assert.Equal(0, gameData.PostMissionRecord(LevelSet.Mission, 2, Mission(900, 2, "Bob")));
		Assert.Equal(2, gameData.PostMissionRecord(LevelSet.Mission, 2, Mission(400, 1, "Ann")));
		gameData.oneRecordEntryPerGamerTag = true;
		Assert.Equal(-1, gameData.PostMissionRecord(LevelSet.Mission, 2, Mission(450, 1, "Ann")));
		Assert.Equal(1, gameData.PostMissionRecord(LevelSet.Mission, 2, Mission(700, 3, "Ann")));

		Assert.Equal(0, gameData.PostRaceRecord(LevelSet.Gravitation, 4, Race(3000, "Ann")));
		Assert.Equal(0, gameData.PostRaceRecord(LevelSet.Gravitation, 4, Race(2500, "Bob")));
		Assert.Equal(1, gameData.PostRaceRecord(LevelSet.Gravitation, 4, Race(2800, "Ann")));
		Assert.Equal(-1, gameData.PostRaceRecord(LevelSet.Gravitation, 4, Race(2900, "Ann")));
		Assert.Equal(2, gameData.PostRaceRecord(LevelSet.Gravitation, 4, Race(2900, "Cid")));
		Assert.Equal(0, gameData.PostRaceRecord(LevelSet.Race, 4, Race(5000, "Dee")));
		gameData.SaveRecords();
		Assert.True(File.Exists(Path.Combine(path, "Records.dat")));

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal(new[] { "Bob 900 2", "Ann 700 3", "Ann 400 1", " 0 0" }, new[] { 0, 1, 2, 3 }.Select(i =>
		{
			MissionRecord r = gameData.GetMissionRecord(LevelSet.Mission, 2, i);
			return r.gamerTags + " " + r.score + " " + r.stars;
		}));
		Assert.Equal(new[] { "Bob 2500", "Ann 2800", "Cid 2900", " " + int.MaxValue }, new[] { 0, 1, 2, 3 }.Select(i =>
		{
			RaceRecord r = gameData.GetRaceRecord(LevelSet.Gravitation, 4, i);
			return r.gamerTag + " " + r.raceTime;
		}));
		Assert.Equal(5000, gameData.GetRaceRecord(LevelSet.Race, 4).raceTime);
		Assert.Equal(int.MaxValue, gameData.GetRaceRecord(LevelSet.Race, 3).raceTime);
		Assert.Contains("Cid", gameData.usedGamerTags);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RecordsSavedByANewerVersionAreClearedAtTheNextStart()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		gameData.PostMissionRecord(LevelSet.Mission, 0, Mission(500, 1, "Ann"));
		gameData.SaveRecords();
		Assert.Equal(GameData.recordsVersion, PlayerPrefs.GetInt("RecordsVersion"));

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal(500, gameData.GetMissionRecord(LevelSet.Mission, 0).score);
		PlayerPrefs.SetInt("RecordsVersion", GameData.recordsVersion + 1);

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal(0, gameData.GetMissionRecord(LevelSet.Mission, 0).score);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OverallMissionRecordComesFromTheTopOfEachLevelRecord()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		gameData.PostMissionRecord(LevelSet.Mission, 0, Mission(6000, 3, "Ann"));
		gameData.PostMissionRecord(LevelSet.Mission, 0, Mission(1000, 1, "Bob"));
		gameData.PostMissionRecord(LevelSet.Mission, 1, Mission(3500, 2, "Bob"));
		gameData.PostMissionRecord(LevelSet.Mission, 2, Mission(1200, 1, "Ann"));

		OverallMissionRecord overall = gameData.GetOverallMissionRecord();
		Assert.Equal(6000 + 3500 + 1200, overall.score);
		Assert.Equal(0, overall.stars);
		Assert.Equal(3, overall.numLevelsCompleted);
		Assert.Equal(2, overall.numLevelsCleared);
		Assert.Equal(1, overall.numLevelsAced);
		Assert.Equal("3", gameData.GetNumLevelsForNextStarAsString(overall.numLevelsCompleted, overall.numLevelsCleared, overall.numLevelsAced));

		for (int i = 3; i < GameData.numLevelsTotalForLevelSet[(int)LevelSet.Mission]; i++)
		{
			gameData.PostMissionRecord(LevelSet.Mission, i, Mission(3000, 2, "Ann"));
		}
		overall = gameData.GetOverallMissionRecord();
		Assert.Equal(1, overall.stars);
		Assert.Equal(27, overall.numLevelsCompleted);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClearTwoToTenKeepsTheTopEntryAndClearTopTenClearsAllAndDeletesTheReplay()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		for (int i = 1; i <= 3; i++)
		{
			gameData.PostMissionRecord(LevelSet.Mission, 0, Mission(1000 * i, 1, "P" + i));
			gameData.PostRaceRecord(LevelSet.Race, 0, Race(3000 + i, "P" + i));
		}
		gameData.SaveRecords();
		File.WriteAllBytes(Path.Combine(path, "Mission1.rpl"), new byte[] { 1 });
		File.WriteAllBytes(Path.Combine(path, "Race1.rpl"), new byte[] { 1 });

		gameData = TestSetup.StartFrontEnd(path);
		Assert.True(gameData.missionReplayIsAvailable[0]);
		Select(gameData, 1);
		Select(gameData, 0);
		Select(gameData, 0);
		Select(gameData, 0);
		Assert.Equal("RecordsMissionRecordMenu 0", Menu(gameData));
		Assert.Equal("Mission 1", gameData.GetLevelName(gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex));
		Select(gameData, 2);
		Assert.Equal("RecordsClearRecordConfirmationMenu 0", Menu(gameData));
		Select(gameData, 0);
		Assert.Equal("RecordsMissionRecordMenu 2", Menu(gameData));
		Assert.Equal(2000, gameData.GetMissionRecord(LevelSet.Mission, 0, 1).score);
		Select(gameData, 2);
		Select(gameData, 1);
		Assert.Equal("RecordsMissionRecordMenu 0", Menu(gameData));
		Assert.Equal(new[] { 3000, 0 }, new[] { 0, 1 }.Select(i => gameData.GetMissionRecord(LevelSet.Mission, 0, i).score));
		Assert.True(File.Exists(Path.Combine(path, "Mission1.rpl")));
		Select(gameData, 2);
		Select(gameData, 2);
		Assert.Equal(0, gameData.GetMissionRecord(LevelSet.Mission, 0).score);
		Assert.Null(gameData.GetMissionRecord(LevelSet.Mission, 0).gamerTags);
		Assert.False(File.Exists(Path.Combine(path, "Mission1.rpl")));
		Assert.False(gameData.missionReplayIsAvailable[0]);

		Program.Command("Escape");
		Program.Command("Escape");
		Assert.Equal("RecordsGameModeMenu 0", Menu(gameData));
		Select(gameData, 1);
		Select(gameData, 0);
		Assert.Equal("RecordsRaceRecordMenu 0", Menu(gameData));
		Assert.Equal("Race 1", gameData.GetLevelName(gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex));
		Select(gameData, 2);
		Select(gameData, 1);
		Assert.Equal(new[] { 3001, int.MaxValue }, new[] { 0, 1 }.Select(i => gameData.GetRaceRecord(LevelSet.Race, 0, i).raceTime));
		Assert.True(File.Exists(Path.Combine(path, "Race1.rpl")));
		Select(gameData, 2);
		Select(gameData, 2);
		Assert.Equal(int.MaxValue, gameData.GetRaceRecord(LevelSet.Race, 0).raceTime);
		Assert.False(File.Exists(Path.Combine(path, "Race1.rpl")));

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal(0, gameData.GetMissionRecord(LevelSet.Mission, 0).score);
		Assert.Equal(int.MaxValue, gameData.GetRaceRecord(LevelSet.Race, 0).raceTime);
		Assert.Empty(Host.Errors);
	}

	// Clear All Mission Records and Clear All Race Records keep each level's top entry, the first level's too, and clear the rest.
	[Fact]
	public void ClearAllKeepsOnlyTheTopEntryOfEveryLevel()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		for (int i = 1; i <= 2; i++)
		{
			foreach (int level in new[] { 0, 1 })
			{
				gameData.PostMissionRecord(LevelSet.Mission, level, Mission(1000 * i, 1, "P" + i));
				gameData.PostRaceRecord(LevelSet.Race, level, Race(3000 + i, "P" + i));
				gameData.PostRaceRecord(LevelSet.Gravitation, level, Race(3000 + i, "P" + i));
			}
		}
		gameData.ClearAllMissionRecords(true, true);
		gameData.ClearAllRaceRecords(true, true);

		gameData = TestSetup.StartFrontEnd(path);
		foreach (int level in new[] { 0, 1 })
		{
			Assert.Equal(new[] { 2000, 0 }, new[] { 0, 1 }.Select(i => gameData.GetMissionRecord(LevelSet.Mission, level, i).score));
			Assert.Equal(new[] { 3001, int.MaxValue }, new[] { 0, 1 }.Select(i => gameData.GetRaceRecord(LevelSet.Race, level, i).raceTime));
			Assert.Equal(new[] { 3001, int.MaxValue }, new[] { 0, 1 }.Select(i => gameData.GetRaceRecord(LevelSet.Gravitation, level, i).raceTime));
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ClearRunningKeepsOrClearsTheRunningMissionRecord()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		for (int i = 1; i <= 3; i++)
		{
			RunningMissionRecord running = gameData.GetRunningMissionRecord(9);
			running.score = 1000 * i;
			running.numLevelsCompleted = i;
			running.numPlayers = 1;
			running.gamerTags = "P" + i;
			gameData.PostRunningMissionRecord(running);
		}
		gameData.SaveRecords();
		Assert.Equal(new[] { 3000, 2000, 1000 }, new[] { 0, 1, 2 }.Select(i => gameData.GetRunningMissionRecord(i).score));

		Select(gameData, 1);
		Select(gameData, 0);
		Select(gameData, 0);
		Assert.Equal("RecordsOverallAndRunningMissionRecordMenu 0", Menu(gameData));
		Select(gameData, 1);
		Assert.True(gameData.showLeaderboard);
		Assert.True(gameData.showOverallLeaderboard);
		Select(gameData, 1);
		Assert.False(gameData.showOverallLeaderboard);
		Select(gameData, 2);
		Assert.Equal("RecordsClearRunningRecordConfirmationMenu 0", Menu(gameData));
		Select(gameData, 1);
		Assert.Equal("RecordsOverallAndRunningMissionRecordMenu 0", Menu(gameData));
		Assert.Equal(new[] { 3000, 0 }, new[] { 0, 1 }.Select(i => gameData.GetRunningMissionRecord(i).score));

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal("P3", gameData.GetRunningMissionRecord(0).gamerTags);
		Assert.Equal(0, gameData.GetRunningMissionRecord(1).score);
		Select(gameData, 1);
		Select(gameData, 0);
		Select(gameData, 0);
		Select(gameData, 1);
		Select(gameData, 1);
		Select(gameData, 2);
		Assert.Equal("RecordsClearRunningRecordConfirmationMenu 0", Menu(gameData));
		Select(gameData, 2);
		Assert.Equal("RecordsOverallAndRunningMissionRecordMenu 0", Menu(gameData));
		Assert.Equal(0, gameData.GetRunningMissionRecord(0).score);
		Assert.Null(gameData.GetRunningMissionRecord(0).gamerTags);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AThreeLapRaceTimeIsPostedAtGameOverAndShownUnderRecordsAfterARestart()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		GameData.players[0].gamerTag = "Ann";
		GameEngine engine = StartRace1(gameData);
		Ship ship = FlyRace(engine);
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.True(ship.HasFinished());
		Assert.Equal(ship.raceTime, gameData.GetRaceRecord(LevelSet.Race, 0).raceTime);
		Assert.Equal("Ann", gameData.GetRaceRecord(LevelSet.Race, 0).gamerTag);
		Assert.Empty(Host.SocialReports);

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal(ship.raceTime, gameData.GetRaceRecord(LevelSet.Race, 0).raceTime);
		Select(gameData, 1);
		Select(gameData, 0);
		Select(gameData, 1);
		Select(gameData, 0);
		Assert.Equal("RecordsRaceRecordMenu 0", Menu(gameData));
		Select(gameData, 1);
		Assert.Contains("| leaderboard Local | Race 1 | 1 " + (ship.raceTime / 3600) + ":" + (ship.raceTime / 60 % 60).ToString("00") + ".", Program.Status());
		Assert.Contains(" Ann", Program.Status());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AchievementsEarnedInARaceAreQueuedThenReportedAndTheServiceSaysNo()
	{
		TestSetup.Start();
		Host.SignedInUserName = "Ann";
		Host.LoadFirstScene("FrontEnd");
		Program.Run(2);
		GameData gameData = GameData.Instance;
		Assert.True(gameData.APlayerIsSignedIn());
		GameEngine engine = StartRace1(gameData);
		Ship ship = FlyRace(engine);
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Equal(new[] { "ReportScore LEADERBOARD_ID_PREFIXIA " + ship.raceTime * 100 / 60 * 10 }, Host.SocialReports);

		Program.Run(10);
		Assert.Equal(new[]
		{
			"ReportProgress ACHIEVEMENT_ID_PREFIXRQ 100",
			"ReportProgress ACHIEVEMENT_ID_PREFIXRg " + (100.0 / 27).ToString(System.Globalization.CultureInfo.InvariantCulture),
			"ReportProgress ACHIEVEMENT_ID_PREFIXRw 100",
			"ReportProgress ACHIEVEMENT_ID_PREFIXSA " + (100.0 / 27).ToString(System.Globalization.CultureInfo.InvariantCulture)
		}, Host.SocialReports.Skip(1));
		Assert.False(gameData.achievements.AchievementAchieved(Achievements.AchievementID.ChequeredFlag));
		Assert.Equal(0, gameData.achievements.GetAchievementProgress(Achievements.AchievementID.TimeBandit));
		Assert.Equal(ship.raceTime, gameData.GetRaceRecord(LevelSet.Race, 0).raceTime);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AMissionCoopLevelIsPostedAndTheRunningRecordAddsUpTheRunWhenItIsQuit()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		UnityEngine.Random.InitState(1);
		gameData.gameSetupFrontEnd.enemiesSetting = EnemiesSetting.Off;
		Select(gameData, 0);
		Select(gameData, 0);
		Select(gameData, 0);
		Select(gameData, 0);
		Assert.Equal("LevelMenu 2", Menu(gameData));
		Select(gameData, 2);
		Assert.Equal("Mission1", Host.ActiveSceneName);
		foreach (string command in new[] { "hold I 12", "hold D 6", "hold I 25", "hold A 6", "wait 300", "hold I 12", "hold A 6", "hold I 25", "hold D 6", "wait 300" })
		{
			Program.Command(command);
		}
		GameEngine engine = Object.FindObjectOfType<GameEngine>();
		Assert.Equal(GameState.GameOver, engine.gameState);
		MissionRecord level1 = gameData.GetMissionRecord(LevelSet.Mission, 0);
		Assert.Equal(1, level1.stars);
		Assert.True(level1.score > 1000);
		Assert.Equal("Player 1", level1.gamerTags);
		Assert.Equal(level1.score, gameData.GetOverallMissionRecord().score);
		Assert.Equal(0, gameData.GetRunningMissionRecord().score);

		Program.Command("wait 180");
		Program.Command("Return");
		Assert.Equal("Mission2", Host.ActiveSceneName);
		Program.Command("Escape");
		Program.Command("UpArrow");
		Program.Command("Return");
		Program.Command("DownArrow");
		Program.Command("Return");
		Assert.Equal("FrontEnd", Host.ActiveSceneName);
		RunningMissionRecord running = gameData.GetRunningMissionRecord();
		Assert.Equal(level1.score, running.score);
		Assert.Equal(1, running.numLevelsCompleted);
		Assert.Equal(0, running.stars);
		Assert.Equal("Player 1", running.gamerTags);

		gameData = TestSetup.StartFrontEnd(path);
		Assert.Equal(level1.score, gameData.GetMissionRecord(LevelSet.Mission, 0).score);
		Assert.Equal(level1.score, gameData.GetRunningMissionRecord().score);
		Assert.True(gameData.missionReplayIsAvailable[0]);
		Assert.Empty(Host.Errors);
	}
}
