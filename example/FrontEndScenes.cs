// The scene builders of the title screen and the front end, and the registration of every scene and resource the game loads.
using UnityEngine;

public static class FrontEndScenes
{
	public static void RegisterAll()
	{
		Host.RegisterScene("TitleScreen", BuildTitleScreen);
		Host.RegisterScene("FrontEnd", BuildFrontEnd);
		Host.RegisterScene("TitleDemo", LevelScene.Build);
		for (int set = 0; set < GameData.levelSetLevelPrefix.Length; set++)
		{
			for (int level = 1; level <= GameData.numLevelsTotalForLevelSet[set]; level++)
			{
				Host.RegisterScene(GameData.levelSetLevelPrefix[set] + level, LevelScene.Build);
			}
		}
		Host.RegisterScene("MatchFour", MatchFourScene.Build);

		Host.RegisterResource("GUI/GUIMenus", new GUISkin());
		for (int pixelScale = 1; pixelScale <= 12; pixelScale++)
		{
			Host.RegisterResource("GUI/GUIButton" + pixelScale + "px", Blank.Texture(8, 8, Color.white));
		}
	}

	public static void BuildTitleScreen()
	{
		Camera camera = MainCamera();
		TitleScreen titleScreen = camera.gameObject.AddComponent<TitleScreen>();
		titleScreen.spriteLandscape = Blank.Sprite(256, 64);
		titleScreen.spritePortrait = Blank.Sprite(160, 96);
		Blank.Fill(titleScreen);
		camera.gameObject.SetActive(true);
	}

	public static void BuildFrontEnd()
	{
		Camera camera = MainCamera();
		GameObject cameraObject = camera.gameObject;
		Transform root = camera.transform;
		cameraObject.AddComponent<AudioSource>();
		cameraObject.AddComponent<AudioSource>();
		FrontEndGUI gui = cameraObject.AddComponent<FrontEndGUI>();

		int[] numLevels = GameData.numLevelsTotalForLevelSet;
		gui.goMapThumbnail = Blank.Child(root, "MapThumbnail");
		Transform map = gui.goMapThumbnail.transform;
		gui.srMapThumbnail = Blank.Renderer(map, "Map");
		gui.srMapThumbnailRacingLine = Blank.Renderer(map, "RacingLine");
		gui.mapDemoLockedPixelText = Blank.Text(map, "DemoLocked");
		gui.mapLockedPixelText = Blank.Text(map, "Locked");
		gui.missionMapThumbnails = Blank.Sprites(numLevels[(int)LevelSet.Mission], 64, 64);
		gui.raceMapThumbnails = Blank.Sprites(numLevels[(int)LevelSet.Race], 64, 64);
		gui.raceMapThumbnailRacingLines = Blank.Sprites(numLevels[(int)LevelSet.Race], 64, 64);
		gui.dogfightMapThumbnails = Blank.Sprites(numLevels[(int)LevelSet.Dogfight], 64, 64);
		gui.gravitationMapThumbnails = Blank.Sprites(numLevels[(int)LevelSet.Gravitation], 64, 64);
		gui.gravitationMapRacingLines = Blank.Sprites(numLevels[(int)LevelSet.Gravitation], 64, 64);
		gui.colMissionMaps = Blank.Colors(numLevels[(int)LevelSet.Mission]);
		gui.colRaceMaps = Blank.Colors(numLevels[(int)LevelSet.Race]);
		gui.colDogfightMaps = Blank.Colors(numLevels[(int)LevelSet.Dogfight]);
		gui.colGravitationBigMaps = Blank.Colors(numLevels[(int)LevelSet.Gravitation] - 9);	// Gravitation 10 to 18 are the big maps

		gui.missionStarsOSD = Blank.Add<MissionStarsOSD>(root, "MissionStarsOSD", Blank.Fill);
		gui.goRaceRecord = Blank.Child(root, "RaceRecord");
		gui.raceRecordTimeOSD = Blank.Clock(gui.goRaceRecord.transform, "RaceRecordTime");
		gui.raceRecordGamerTagPixelText = Blank.Text(gui.goRaceRecord.transform, "RaceRecordGamerTag");
		gui.leaderboardOSD = Leaderboard(root, camera);
		gui.goViewReplayOrDemo = Blank.Child(root, "ViewReplayOrDemo");
		gui.viewReplayPixelText = Blank.Text(gui.goViewReplayOrDemo.transform, "ViewReplay");
		gui.viewDemoPixelText = Blank.Text(gui.goViewReplayOrDemo.transform, "ViewDemo");
		gui.helpText = Blank.Text(root, "HelpText", 256);

		// The views wake with the scene; FrontEndGUI hides them until their menus are shown.
		gui.keyboardSetup = Blank.Add<KeyboardSetup>(root, "KeyboardSetup", Blank.Fill);
		gui.achievementsView = AchievementsPanels(root);
		gui.helpView = Blank.Add<HelpView>(root, "HelpView", Blank.Fill);
		gui.creditsView = Blank.Add<CreditsView>(root, "CreditsView", v => v.height = 1000);
		gui.playerSetup = new PlayerSetup[GameData.maxPlayers];
		gui.playerHandicap = new PlayerHandicap[GameData.maxPlayers];
		for (int i = 0; i < GameData.maxPlayers; i++)
		{
			gui.playerSetup[i] = PlayerSetupBox(root, i);
			gui.playerHandicap[i] = PlayerHandicapBox(root, i);
		}
		gui.edgeBorderSet = Blank.Add<EdgeBorderSet>(root, "EdgeBorderSet", Blank.Fill);
		gui.demoReplaysPrefab = DemoReplaysPrefab();
		Blank.Fill(gui);
		cameraObject.SetActive(true);
	}

	// The demos are replays that the program recorded (example/Demos: each .txt says how), shipped beside it.
	// TitleDemo's level set is Invalid, so it plays in the TitleDemo scene.
	static DemoReplays DemoReplaysPrefab()
	{
		TextAsset titleDemo = Demo("TitleDemo");
		TextAsset mission1 = Demo("Mission1");
		TextAsset race1 = Demo("Race1");
		DemoReplays demoReplays = Host.CreatePrefab("DemoReplays").AddComponent<DemoReplays>();
		demoReplays.attractModeDemoReplays = new TextAsset[] { titleDemo, mission1, race1 };
		demoReplays.missionDemoReplays = new TextAsset[] { mission1 };
		demoReplays.raceDemoReplays = new TextAsset[] { race1 };
		demoReplays.postCreditsDemoReplays = new TextAsset[] { titleDemo };
		return demoReplays;
	}

	static TextAsset Demo(string name)
	{
		return new TextAsset(System.IO.File.ReadAllBytes(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Demos", name + ".rpl")));
	}

	// Also the prefab of InGameOSD's leaderboard.
	public static LeaderboardOSD Leaderboard(Transform parent, Camera camera)
	{
		LeaderboardRowOSD row = Host.CreatePrefab("LeaderboardRowOSD").AddComponent<LeaderboardRowOSD>();
		row.spriteStars = Blank.Sprites(4, 24, 8);
		row.spriteNumPlayers = Blank.Sprites(5, 8, 8);
		Blank.Fill(row);
		return Blank.Add<LeaderboardOSD>(parent, "LeaderboardOSD", l =>
		{
			l.theCamera = camera;
			l.numRows = GameData.numEntriesPerRecord;
			l.rowSpacing = 10;
			l.showReplayRs = true;
			l.prefabLeaderboardRowOSD = row;
			Blank.Fill(l);
		});
	}

	static Camera MainCamera()
	{
		GameObject go = Blank.Child(null, "Main Camera", false);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	static AchievementsView AchievementsPanels(Transform parent)
	{
		GameObject progressBar = Host.CreatePrefab("AchievementProgressBar");
		Blank.Renderer(progressBar.transform, "Bar", Blank.Sprite(1, 4));
		Blank.Text(progressBar.transform, "Progress");
		return Blank.Add<AchievementsView>(parent, "AchievementsView", v =>
		{
			int count = (int)Achievements.AchievementID.Num;
			v.goAchieved = new GameObject[count];
			v.goUnachieved = new GameObject[count];
			v.pixelTextTitles = new PixelText[count];
			for (int i = 0; i < count; i++)
			{
				Transform panel = Blank.Child(v.transform, "Achievement" + (i + 1)).transform;
				panel.localPosition = new Vector3(64 * i, 0, 0);
				v.goAchieved[i] = Blank.Renderer(panel, "Achieved", Blank.Sprite(32, 32)).gameObject;
				v.goUnachieved[i] = Blank.Renderer(panel, "Unachieved", Blank.Sprite(32, 32)).gameObject;
				v.pixelTextTitles[i] = Blank.Text(panel, "Title");
			}
			v.prefabAchievementProgressBar = progressBar;
		});
	}

	static PlayerSetup PlayerSetupBox(Transform parent, int playerIndex)
	{
		return Blank.Add<PlayerSetup>(parent, "PlayerSetup" + (playerIndex + 1), p =>
		{
			p.playerIndex = (Player.Index)playerIndex;
			p.srBoxLines = Blank.Renderers(p.transform, "BoxLine", 4);
			p.srBases = Blank.Renderers(p.transform, "Base", GameData.maxPlayers);
			Blank.Fill(p);
			// The buttons apart inside the box (104 x 70 world units, 3 screen pixels each), as FrontEndGUI hit-tests them.
			p.srChangeShipButton.transform.localPosition = new Vector3(-40, 16, 0);
			p.srEditNameButton.transform.localPosition = new Vector3(-40, 0, 0);
			p.srDifficultyButton.transform.localPosition = new Vector3(-40, -16, 0);
			p.srOkButton.transform.localPosition = new Vector3(24, -16, 0);
		});
	}

	static PlayerHandicap PlayerHandicapBox(Transform parent, int playerIndex)
	{
		return Blank.Add<PlayerHandicap>(parent, "PlayerHandicap" + (playerIndex + 1), p =>
		{
			p.playerIndex = (Player.Index)playerIndex;
			p.srBoxLines = Blank.Renderers(p.transform, "BoxLine", 4);
			p.srCrates = Blank.Renderers(p.transform, "Crate", GameData.maxWeightHandicap);
			p.srPowerups = Blank.Renderers(p.transform, "Powerup", 8);
			p.srPowerupSwitch = Blank.Renderers(p.transform, "PowerupSwitch", 8);
			Blank.Fill(p);
			// A row of four switches, the first weight crate and four switches (the cursor's order), then reset and OK.
			for (int i = 0; i < 8; i++)
			{
				p.srPowerupSwitch[i].transform.localPosition = new Vector3(11 * i - (i < 4 ? 51 : 38), 0, 0);
			}
			p.srCrates[0].transform.localPosition = new Vector3(-4, 0, 0);
			p.srResetButton.transform.localPosition = new Vector3(-40, -20, 0);
			p.srOkButton.transform.localPosition = new Vector3(32, -20, 0);
		});
	}
}
