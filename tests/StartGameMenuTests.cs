using UnityEngine;
using Xunit;

// The menus between Start Game and a level, driven by keys through FrontEndGUI.
public class StartGameMenuTests
{
	const string Pad = "Controller (XBOX 360 For Windows)";
	const string PadA = "Joystick2Button16";
	const string PadX = "Joystick2Button18";

	static FrontEndGUI.Menu Menu(GameData gameData)
	{
		return gameData.menuStack[gameData.menuStackDepth];
	}

	static int Highlighted(GameData gameData)
	{
		return gameData.menuItemHighlighted[(int)Menu(gameData)];
	}

	// Moves the highlight down to the item and selects it.
	static void Select(GameData gameData, int item)
	{
		for (int i = 0; i < 10 && Highlighted(gameData) != item; i++)
		{
			TestSetup.Commands("DownArrow");
		}
		TestSetup.Commands("Return");
	}

	// From the main menu through Number of Players and Player Setup (every player on the keyboard OKs at once).
	static void ToGameModeMenu(GameData gameData, int numPlayers)
	{
		TestSetup.Commands("Return");
		Select(gameData, numPlayers - 1);
		TestSetup.Commands("wait 1", "Return");
		Assert.Equal(FrontEndGUI.Menu.GameModeMenu, Menu(gameData));
	}

	// From the main menu, two players on the keyboard: a game mode and its first level set, to the level menu.
	static void ToLevelMenu(GameData gameData, GameMode gameMode)
	{
		ToGameModeMenu(gameData, 2);
		Select(gameData, (int)gameMode);
		if (Menu(gameData) == FrontEndGUI.Menu.LevelSetMenu)
		{
			Select(gameData, 0);
		}
		Assert.Equal(FrontEndGUI.Menu.LevelMenu, Menu(gameData));
	}

	[Fact]
	public void NumberOfPlayersTakesOneOrTwoAndThreeOrFourOnlyWithThatManyControllers()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		TestSetup.Commands("Return");
		Assert.Equal(FrontEndGUI.Menu.NumPlayersMenu, Menu(gameData));
		Select(gameData, 2);
		Assert.Equal(FrontEndGUI.Menu.NumPlayersMenu, Menu(gameData));
		Select(gameData, 3);
		Assert.Equal(FrontEndGUI.Menu.NumPlayersMenu, Menu(gameData));
		Select(gameData, 0);
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));
		Assert.Equal(1, gameData.gameSetupFrontEnd.numPlayers);
		TestSetup.Commands("wait 1", "Escape");
		Select(gameData, 1);
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));
		Assert.Equal(2, gameData.gameSetupFrontEnd.numPlayers);

		gameData = TestSetup.StartFrontEnd(path, "Keyboard", Pad, Pad, Pad);
		TestSetup.Commands("Return");
		Select(gameData, 3);
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));
		Assert.Equal(4, gameData.gameSetupFrontEnd.numPlayers);
		Assert.Empty(Host.Errors);
	}

	// Player 2 on the touchscreen: a tap highlights a menu item, a tap on the highlighted one selects it (points from the status line),
	// and a tap on the OK of player 2's box readies player 2 alone.
	[Fact]
	public void ATapHighlightsThenSelectsAMenuItemAndATapOnABoxsOkReadiesThatPlayer()
	{
		GameData gameData = TestSetup.StartFrontEnd(TestSetup.Start());
		TestSetup.Commands("touch 640 372 1");
		Assert.Equal(FrontEndGUI.Menu.MainMenu, Menu(gameData));
		Assert.Equal(1, Highlighted(gameData));
		TestSetup.Commands("touch 640 444 1", "touch 640 444 1", "touch 640 372 1", "touch 640 372 1");
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));
		Assert.Equal(2, gameData.gameSetupFrontEnd.numPlayers);

		PlayerSetup[] boxes = Object.FindObjectOfType<FrontEndGUI>().playerSetup;
		Player.Difficulty difficulty = GameData.players[1].difficulty;
		Color color = GameData.players[1].color;
		TestSetup.Commands("touch 880 336 1");
		Assert.True(boxes[1].ok);
		Assert.False(boxes[0].ok);
		Assert.Equal(difficulty, GameData.players[1].difficulty);
		Assert.Equal(color, GameData.players[1].color);
		TestSetup.Commands("Return");
		Assert.Equal(FrontEndGUI.Menu.GameModeMenu, Menu(gameData));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PlayerSetupChangesColourNameAndDifficultyAndTheyComeBackOnTheNextStart()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", Pad);
		TestSetup.Commands("Return");
		Select(gameData, 1);
		TestSetup.Commands("wait 1");
		Player p1 = GameData.players[0];
		Player p2 = GameData.players[1];
		PlayerSetup box = Object.FindObjectOfType<FrontEndGUI>().playerSetup[0];
		Assert.Equal(Player.PlayerColor.Gray, p1.playerColor);
		Assert.Equal(Player.PlayerColor.Cyan, p2.playerColor);

		TestSetup.Commands("C", PadX);
		Assert.Equal(Player.PlayerColor.Green, p1.playerColor);
		Assert.Equal(Player.PlayerColor.Orange, p2.playerColor);

		TestSetup.Commands("D");
		Assert.Equal(Player.Difficulty.Normal, p1.difficulty);
		TestSetup.Commands("D");
		Assert.Equal(Player.Difficulty.Expert, p1.difficulty);
		TestSetup.Commands("D");
		Assert.Equal(Player.Difficulty.Novice, p1.difficulty);
		TestSetup.Commands("D", "D");

		TestSetup.Commands("E", "Tab");
		Assert.Equal("Player 2", box.gamerTagEditPixelText.text);
		TestSetup.Commands("Tab");
		Assert.Equal("Player 3", box.gamerTagEditPixelText.text);
		for (int i = 0; i < 8; i++)
		{
			TestSetup.Commands("Backspace");
		}
		TestSetup.Commands("type Anx", "LeftArrow", "Delete", "type n", "Return");
		Assert.Equal("Ann", p1.gamerTag);
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));

		TestSetup.Commands("Return");
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));
		TestSetup.Commands(PadA);
		Assert.Equal(FrontEndGUI.Menu.GameModeMenu, Menu(gameData));

		TestSetup.StartFrontEnd(path);
		Assert.Equal("Ann", GameData.players[0].gamerTag);
		Assert.Equal(Player.PlayerColor.Green, GameData.players[0].playerColor);
		Assert.Equal(Player.Difficulty.Expert, GameData.players[0].difficulty);
		Assert.Equal(Player.PlayerColor.Orange, GameData.players[1].playerColor);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameModeOffersMissionAndRaceToOnePlayerUnlessShiftIsHeldAndAllFiveToTwo()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		ToGameModeMenu(gameData, 1);
		TestSetup.Commands("DownArrow", "DownArrow");
		Assert.Equal(0, Highlighted(gameData));
		Select(gameData, 1);
		Assert.Equal(GameMode.Race, gameData.gameSetupFrontEnd.gameMode);
		TestSetup.Commands("Escape", "Escape");
		Assert.Equal(FrontEndGUI.Menu.PlayerSetupMenu, Menu(gameData));

		TestSetup.Commands("hold LeftShift+Return 1");
		Assert.Equal(FrontEndGUI.Menu.GameModeMenu, Menu(gameData));
		Assert.Equal((int)GameMode.Race, Highlighted(gameData));
		Select(gameData, 4);
		Assert.Equal(GameMode.PodHunter, gameData.gameSetupFrontEnd.gameMode);

		gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToGameModeMenu(gameData, 2);
		Select(gameData, 3);
		Assert.Equal(GameMode.Dogfight, gameData.gameSetupFrontEnd.gameMode);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelSetMenuOffersOnlyTheSetsTheGameModeSupports()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToGameModeMenu(gameData, 2);
		for (int gameMode = 0; gameMode < 5; gameMode++)
		{
			bool[] supported = GameData.levelSetIsSupportedInGameMode[gameMode];
			Select(gameData, gameMode);
			if (Menu(gameData) == FrontEndGUI.Menu.LevelMenu)
			{
				Assert.Equal(new[] { true, false, false, false }, supported);
				Assert.Equal(LevelSet.Mission, gameData.gameSetupFrontEnd.levelSet);
				TestSetup.Commands("Escape");
				continue;
			}
			Assert.Equal(FrontEndGUI.Menu.LevelSetMenu, Menu(gameData));
			int item = 0;
			for (int levelSet = 0; levelSet < 4; levelSet++)
			{
				if (supported[levelSet])
				{
					Select(gameData, item++);
					Assert.Equal(FrontEndGUI.Menu.LevelMenu, Menu(gameData));
					Assert.Equal((LevelSet)levelSet, gameData.gameSetupFrontEnd.levelSet);
					TestSetup.Commands("Escape");
				}
			}
			int highlighted = Highlighted(gameData);
			for (int i = 0; i < item; i++)
			{
				TestSetup.Commands("DownArrow");
			}
			Assert.Equal(highlighted, Highlighted(gameData));
			TestSetup.Commands("Escape");
			Assert.Equal(FrontEndGUI.Menu.GameModeMenu, Menu(gameData));
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void LevelMenuChoosesTheLevelAndTheLapsLivesOrPods()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToLevelMenu(gameData, GameMode.Race);
		TestSetup.Commands("UpArrow", "UpArrow", "UpArrow", "LeftArrow");
		Assert.Equal(8, gameData.gameSetupFrontEnd.levelIndex);
		TestSetup.Commands("RightArrow", "RightArrow", "RightArrow");
		Assert.Equal(2, gameData.gameSetupFrontEnd.levelIndex);
		TestSetup.Commands("DownArrow", "RightArrow");
		Assert.Equal(5, gameData.gameSetupFrontEnd.numLapsInRace);
		TestSetup.Commands("LeftArrow", "LeftArrow", "LeftArrow");
		Assert.Equal(30, gameData.gameSetupFrontEnd.numLapsInRace);
		TestSetup.Commands("RightArrow", "RightArrow", "RightArrow");
		Assert.Equal(5, gameData.gameSetupFrontEnd.numLapsInRace);
		Select(gameData, 2);
		Assert.Equal(FrontEndGUI.Menu.GameOptionsMenu, Menu(gameData));

		gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToLevelMenu(gameData, GameMode.Dogfight);
		TestSetup.Commands("UpArrow", "RightArrow", "RightArrow");
		Assert.Equal(8, gameData.gameSetupFrontEnd.numLives);
		TestSetup.Commands("LeftArrow", "LeftArrow", "LeftArrow");
		Assert.Equal(5, gameData.gameSetupFrontEnd.numLives);

		gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToLevelMenu(gameData, GameMode.PodHunter);
		TestSetup.Commands("UpArrow", "RightArrow");
		Assert.Equal(30, gameData.gameSetupFrontEnd.numPodsToCollect);
		TestSetup.Commands("LeftArrow", "LeftArrow");
		Assert.Equal(9, gameData.gameSetupFrontEnd.numPodsToCollect);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GameOptionsAreSetAndComeBackOnTheNextStart()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToLevelMenu(gameData, GameMode.Race);
		TestSetup.Commands("Return");
		Assert.Equal(FrontEndGUI.Menu.GameOptionsMenu, Menu(gameData));
		GameSetup setup = gameData.gameSetupFrontEnd;
		Assert.Equal(EnemiesSetting.Off, setup.enemiesSetting);
		TestSetup.Commands("DownArrow", "RightArrow");
		Assert.Equal(EnemiesSetting.TurretsOnly, gameData.gameSetupFrontEnd.enemiesSetting);
		TestSetup.Commands("RightArrow");
		Assert.Equal(EnemiesSetting.All, gameData.gameSetupFrontEnd.enemiesSetting);
		TestSetup.Commands("RightArrow", "LeftArrow");
		Assert.Equal(EnemiesSetting.All, gameData.gameSetupFrontEnd.enemiesSetting);
		Select(gameData, 2);
		Select(gameData, 3);
		Select(gameData, 4);
		setup = gameData.gameSetupFrontEnd;
		Assert.Equal(new[] { false, false, false }, new[] { setup.weaponsOn, setup.podsOn, setup.shipCollisionsOn });

		setup = TestSetup.StartFrontEnd(path).gameSetupFrontEnd;
		Assert.Equal(EnemiesSetting.All, setup.enemiesSetting);
		Assert.Equal(new[] { false, false, false }, new[] { setup.weaponsOn, setup.podsOn, setup.shipCollisionsOn });
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void HandicapsSetWeightAndSpawnPowerupsForEachPlayer()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", Pad);
		TestSetup.Commands("Return");
		Select(gameData, 1);
		TestSetup.Commands("wait 1", "Return", PadA);
		Select(gameData, (int)GameMode.Race);
		Select(gameData, 0);
		TestSetup.Commands("Return");
		Select(gameData, 5);
		Assert.Equal(FrontEndGUI.Menu.PlayerHandicapMenu, Menu(gameData));
		TestSetup.Commands("wait 1");
		Player p1 = GameData.players[0];

		TestSetup.Commands("UpArrow", "UpArrow", "UpArrow", "UpArrow");
		Assert.Equal(3, p1.handicapOptionWeightHandicap);
		TestSetup.Commands("DownArrow");
		Assert.Equal(2, p1.handicapOptionWeightHandicap);
		TestSetup.Commands("RightArrow", "UpArrow", "RightArrow", "RightArrow", "RightArrow", "UpArrow", "RightArrow", "UpArrow");
		Assert.True(p1.handicapOptionPowerupOneShot && p1.handicapOptionPowerupHighGravity && p1.handicapOptionPowerupTripleShot);
		TestSetup.Commands("UpArrow", "DownArrow", "RightArrow", "UpArrow", "RightArrow", "UpArrow", "RightArrow", "UpArrow");
		Assert.False(p1.handicapOptionPowerupTripleShot);
		Assert.True(p1.handicapOptionPowerupBackshot && p1.handicapOptionPowerupAutoFire && p1.handicapOptionPowerupMines);
		Assert.Equal(0, GameData.players[1].handicapOptionWeightHandicap);
		TestSetup.Commands("Backspace");
		Assert.False(p1.handicapOptionPowerupOneShot || p1.handicapOptionPowerupBackshot);
		Assert.Equal(0, p1.handicapOptionWeightHandicap);
		TestSetup.Commands("RightArrow", "UpArrow");

		TestSetup.Commands("Return");
		Assert.Equal(FrontEndGUI.Menu.PlayerHandicapMenu, Menu(gameData));
		TestSetup.Commands(PadA);
		Assert.Equal(FrontEndGUI.Menu.GameOptionsMenu, Menu(gameData));
		Assert.Equal(1, p1.handicapOptionWeightHandicap);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void StartLoadsTheChosenLevelWithTheChosenSetup()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path, "Keyboard", "Keyboard");
		ToLevelMenu(gameData, GameMode.Race);
		TestSetup.Commands("UpArrow", "UpArrow", "UpArrow", "RightArrow", "RightArrow", "DownArrow", "RightArrow");
		Select(gameData, 2);
		GameSetup chosen = gameData.gameSetupFrontEnd;
		TestSetup.Commands("Return");
		Assert.Equal("Race3", Host.ActiveSceneName);
		GameEngine engine = Object.FindObjectOfType<GameEngine>();
		Assert.Equal(chosen, engine.gameSetup);
		Assert.Equal(GameMode.Race, engine.gameSetup.gameMode);
		Assert.Equal(2, engine.gameSetup.numPlayers);
		Assert.Equal(5, engine.gameSetup.numLapsInRace);

		gameData = TestSetup.StartFrontEnd(path);
		ToGameModeMenu(gameData, 1);
		Select(gameData, 0);
		TestSetup.Commands("Return");
		Assert.Equal("Mission1", Host.ActiveSceneName);
		engine = Object.FindObjectOfType<GameEngine>();
		Assert.Equal(GameMode.MissionCoop, engine.gameSetup.gameMode);
		Assert.Equal(LevelSet.Mission, engine.gameSetup.levelSet);
		Assert.Equal(0, engine.gameSetup.levelIndex);
		Assert.Equal(1, engine.gameSetup.numPlayers);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AMissionLevelIsLockedUntilTheLevelBeforeItHasARecord()
	{
		string path = TestSetup.Start();
		GameData gameData = TestSetup.StartFrontEnd(path);
		ToGameModeMenu(gameData, 1);
		Select(gameData, 0);
		TestSetup.Commands("RightArrow");
		Assert.Equal(1, gameData.gameSetupFrontEnd.levelIndex);
		Assert.True(gameData.LevelIsLockedDueToCompletionLevel(GameMode.MissionCoop, LevelSet.Mission, 1));
		TestSetup.Commands("Return", "wait 5");
		Assert.Equal("FrontEnd", Host.ActiveSceneName);

		MissionRecord record;
		record.score = 1000;
		record.stars = 1;
		record.numPlayers = 1;
		record.gamerTags = "Ann";
		gameData.PostMissionRecord(LevelSet.Mission, 0, record);
		Assert.False(gameData.LevelIsLockedDueToCompletionLevel(GameMode.MissionCoop, LevelSet.Mission, 1));
		Assert.True(gameData.LevelIsLockedDueToCompletionLevel(GameMode.MissionCoop, LevelSet.Mission, 2));
		TestSetup.Commands("Return");
		Assert.Equal("Mission2", Host.ActiveSceneName);
		Assert.Equal(1, Object.FindObjectOfType<GameEngine>().gameSetup.levelIndex);
		Assert.Empty(Host.Errors);
	}
}
