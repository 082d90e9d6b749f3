using UnityEngine;
using Xunit;

// Each game mode played in the level scene of LevelScene.Build, set up as the front end sets it up,
// with player 1 on the keyboard (I thrust, A/D steer, W fire) and player 2 on the touchscreen.
public class PlayTests
{
	static GameEngine Play(GameMode gameMode, LevelSet levelSet, int numPlayers, int numLives = GameData.numLivesDefault)
	{
		TestSetup.Start();
		UnityEngine.Random.InitState(1);
		GameData gameData = GameData.Instance;
		gameData.gameSetupFrontEnd.gameMode = gameMode;
		gameData.gameSetupFrontEnd.levelSet = levelSet;
		gameData.gameSetupFrontEnd.levelIndex = 0;
		gameData.gameSetupFrontEnd.numPlayers = numPlayers;
		gameData.gameSetupFrontEnd.numLives = numLives;
		gameData.gameSetupFrontEnd.numLapsInRace = 1;
		gameData.gameSetupFrontEnd.numPodsToCollect = 3;
		gameData.gameSetupFrontEnd.enemiesSetting = EnemiesSetting.Off;
		Host.LoadFirstScene(GameData.levelSetLevelPrefix[(int)levelSet] + 1);
		Program.Run(1);
		return Object.FindObjectOfType<GameEngine>();
	}

	static Ship Ship(GameEngine engine, int playerIndex)
	{
		return engine.shipManager.shipArray[playerIndex];
	}

	// --- The modes ---

	[Fact]
	public void MissionCoopCrateCarriedHomeEndsTheLevelWithScoreAndStarsAndContinueGoesOn()
	{
		GameEngine engine = Play(GameMode.MissionCoop, LevelSet.Mission, 1);
		Ship ship = Ship(engine, 0);
		Assert.Equal(Player.Index.Player2, ship.onBase);

		TestSetup.Commands("hold I 12", "hold D 6", "hold I 25", "hold A 6", "wait 300");
		Assert.Equal(0, ship.cargoHold[0]);
		TestSetup.Commands("hold I 12", "hold A 6", "hold I 25", "hold D 6", "wait 300");

		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Equal(Player.Index.Player2, ship.onBase);
		Assert.Equal(9 + 241, GameData.players[0].levelScore);
		Assert.Equal(1, engine.currentMissionRecord.stars);
		Assert.True(engine.currentMissionRecord.score > 250 + 1000);
		Assert.Empty(Host.Errors);

		TestSetup.Commands("wait 180", "Return");
		Assert.Equal("Mission2", Host.ActiveSceneName);
		Assert.Equal(1, GameData.Instance.currentRunningMissionRecord.numLevelsCompleted);
	}

	[Fact]
	public void MissionVersusCrateCarriedHomeScoresForItsCarrierOnlyAndTheGameGoesOn()
	{
		GameEngine engine = Play(GameMode.MissionVersus, LevelSet.Mission, 2);
		Ship ship = Ship(engine, 0);
		Assert.Equal(Player.Index.Player1, ship.onBase);

		TestSetup.Commands("hold I 12", "hold D 6", "hold I 25", "hold A 6", "wait 300");
		Assert.Equal(3, ship.cargoHold[0]);
		TestSetup.Commands("hold I 12", "hold A 6", "hold I 25", "hold D 6", "wait 300");

		Assert.Equal(Player.Index.Player1, ship.onBase);
		Assert.Equal(1, ship.numCratesReturnedToBase);
		Assert.Equal(9 + 241, GameData.players[0].levelScore);
		Assert.Equal(0, GameData.players[1].levelScore);
		Assert.Equal(GameState.GameOn, engine.gameState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RaceCountsDownAndItsTimeStopsAtTheLastGate()
	{
		GameEngine engine = Play(GameMode.Race, LevelSet.Race, 1);
		Ship ship = Ship(engine, 0);

		TestSetup.Commands("wait 30");
		Assert.Equal(GameState.RaceCountdown3, engine.gameState);
		TestSetup.Commands("hold I 60", "wait 58");
		Assert.True(ship.landed);
		Assert.Equal(GameState.WaitingForStart, engine.gameState);
		TestSetup.Commands("hold I 100");
		Assert.Equal(GameState.GameOn, engine.gameState);
		TestSetup.Commands("wait 20");
		Assert.True(ship.HasFinished());
		Assert.Equal(GameResult.First, GameData.players[0].gameResult);
		int raceTime = ship.raceTime;
		TestSetup.Commands("wait 60");
		Assert.Equal(raceTime, ship.raceTime);
		Assert.True(engine.raceTime > raceTime);

		TestSetup.Commands("wait 600");
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DogfightShotTakesALifeAndTheLastShipFlyingWins()
	{
		GameEngine engine = Play(GameMode.Dogfight, LevelSet.Dogfight, 2, 1);

		TestSetup.Commands("hold I 10", "hold D 18", "W", "hold A 18", "wait 300");
		Assert.Equal(0, Ship(engine, 1).lives);
		Assert.Equal(1, Ship(engine, 0).lives);
		Assert.Equal(GameResult.First, GameData.players[0].gameResult);
		Assert.Equal(GameResult.Second, GameData.players[1].gameResult);
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void PodHunterEndsWhenThePodsAreCollected()
	{
		GameEngine engine = Play(GameMode.PodHunter, LevelSet.Mission, 1);
		Ship ship = Ship(engine, 0);

		TestSetup.Commands("hold I 60");
		Assert.Equal(2, ship.numPodsStillToCollect);
		TestSetup.Commands("hold I 30");
		Assert.Equal(0, ship.numPodsStillToCollect);
		Assert.Equal(GameResult.First, GameData.players[0].gameResult);
		Assert.Equal(GameState.GameOn, engine.gameState);
		TestSetup.Commands("wait 500");
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Empty(Host.Errors);
	}

	// Escape pauses; the menu is Resume, Replay, Restart Game, Quit, chosen with the arrows and Return.
	[Fact]
	public void PauseMenuResumesRestartsAndQuitsToTheFrontEnd()
	{
		GameEngine engine = Play(GameMode.Race, LevelSet.Race, 1);
		TestSetup.Commands("wait 200", "Escape");
		Assert.True(engine.paused);
		int frame = engine.frame;
		TestSetup.Commands("wait 30");
		Assert.Equal(frame, engine.frame);
		TestSetup.Commands("Return", "wait 1");
		Assert.False(engine.paused);

		TestSetup.Commands("Escape", "DownArrow", "DownArrow", "Return", "wait 1");
		Assert.False(engine.paused);
		Assert.True(engine.frame < 5);
		Assert.Equal(GameState.RaceCountdownBegin, engine.gameState);

		TestSetup.Commands("Escape", "UpArrow", "Return");
		Assert.Equal("FrontEnd", Host.ActiveSceneName);
		Assert.Empty(Host.Errors);
	}

	// In a running mission (a level completed) Quit asks first: Cancel, Yes Quit.
	[Fact]
	public void QuittingARunningMissionAsksFirst()
	{
		GameEngine engine = Play(GameMode.MissionCoop, LevelSet.Mission, 1);
		GameData.Instance.currentRunningMissionRecord.numLevelsCompleted = 1;
		TestSetup.Commands("Escape", "UpArrow", "Return");
		Assert.True(engine.paused);
		Assert.Equal("Mission1", Host.ActiveSceneName);
		TestSetup.Commands("DownArrow", "Return");
		Assert.Equal("FrontEnd", Host.ActiveSceneName);
		Assert.Empty(Host.Errors);
	}

	// At game over Backspace restarts; Return after a failed mission goes through the title screen.
	[Fact]
	public void GameOverRestartsOrLeavesThroughTheTitleScreen()
	{
		GameEngine engine = Play(GameMode.MissionCoop, LevelSet.Mission, 1);
		Ship(engine, 0).lives = 1;
		Ship(engine, 0).Explode();
		TestSetup.Commands("wait 400");
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Equal(0, engine.currentMissionRecord.stars);

		TestSetup.Commands("Backspace");
		Assert.Equal(GameState.GameOn, engine.gameState);
		Assert.Equal(6, Ship(engine, 0).lives);

		Ship(engine, 0).lives = 1;
		Ship(engine, 0).Explode();
		TestSetup.Commands("wait 400", "Return");
		Assert.Equal("TitleScreen", Host.ActiveSceneName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SecondPlayerFliesOnTheTouchscreen()
	{
		GameEngine engine = Play(GameMode.Dogfight, LevelSet.Dogfight, 2);
		Ship ship = Ship(engine, 1);
		Assert.Equal(InputManager.InputType.Touchscreen, GameData.players[1].inputType);

		TestSetup.Commands("touch 1215 65 40");
		Assert.False(ship.landed);
		Assert.True(ship.y > 20);
		TestSetup.Commands("touch 824 65 10");
		Assert.True(ship.angle > 0);
		Assert.True(engine.weaponManager.IsFirstBulletFreeForPlayer(Player.Index.Player2));
		TestSetup.Commands("touch 1215 184 1");
		Assert.False(engine.weaponManager.IsFirstBulletFreeForPlayer(Player.Index.Player2));
		Assert.True(Ship(engine, 0).landed);
		Assert.Empty(Host.Errors);
	}

	// --- The rules they rest on ---

	[Fact]
	public void SlowDescentLandsAndFastOneBounces()
	{
		GameEngine engine = Play(GameMode.PodHunter, LevelSet.Mission, 1);
		Ship ship = Ship(engine, 0);

		TestSetup.Commands("hold I 8", "wait 60");
		Assert.True(ship.landed);
		Assert.True(ship.alive);

		TestSetup.Commands("hold I 45");
		bool bounced = false;
		for (int i = 0; i < 900 && !ship.landed; i++)
		{
			Program.Run(1);
			bounced |= ship.y <= LevelScene.padY + 3 && ship.vy > 0;
		}
		Assert.True(bounced);
		Assert.True(ship.landed);
		Assert.True(ship.alive);
		Assert.Equal(LevelScene.padY + LevelScene.padHeight - 2, ship.y);
	}

	[Fact]
	public void HitLosesALifeAndRespawnsOnTheLastBase()
	{
		GameEngine engine = Play(GameMode.MissionCoop, LevelSet.Mission, 1);
		Ship ship = Ship(engine, 0);
		TestSetup.Commands("hold I 20");
		ship.Explode();
		Assert.False(ship.alive);
		Assert.Equal(6, ship.lives);

		TestSetup.Commands("wait 200");
		Assert.True(ship.alive);
		Assert.Equal(5, ship.lives);
		Assert.Equal(Player.Index.Player2, ship.onBase);
		Assert.Equal((int)LevelScene.ShipPosition(1).y, ship.y);
		Assert.Empty(Host.Errors);
	}

	// Gates count only in order: flying back down through the first ones does not undo or repeat them.
	[Fact]
	public void GatesCountInOrderAndALapIsAllOfThem()
	{
		GameEngine engine = Play(GameMode.Race, LevelSet.Race, 1);
		Ship ship = Ship(engine, 0);
		TestSetup.Commands("wait 150", "hold I 60");
		Assert.Equal(1, ship.lap);
		Assert.Equal(1, ship.gateIndex);
		TestSetup.Commands("wait 450");
		Assert.Equal(1, ship.gateIndex);
		Assert.True(ship.landed);

		TestSetup.Commands("hold I 100", "wait 20");
		Assert.Equal(0, ship.gateIndex);
		Assert.Equal(2, ship.lap);
		Assert.True(ship.HasFinished());
	}

	// Two ships losing their last lives in the same frame share a place; the ship still flying wins.
	[Fact]
	public void ShipsFinishingTogetherShareAPlace()
	{
		GameEngine engine = Play(GameMode.Dogfight, LevelSet.Dogfight, 3, 1);
		Ship(engine, 1).Explode();
		Ship(engine, 2).Explode();
		TestSetup.Commands("wait 250");

		Assert.Equal(GameResult.JointSecond, GameData.players[1].gameResult);
		Assert.Equal(GameResult.JointSecond, GameData.players[2].gameResult);
		Assert.Equal(GameResult.First, GameData.players[0].gameResult);
		Assert.Equal(GameState.GameOver, engine.gameState);
		Assert.Empty(Host.Errors);
	}
}
