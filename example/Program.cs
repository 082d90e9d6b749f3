// The start: plays Unity's part for SuperGrav. It registers the scenes, loads the title screen, runs frames at 60 a second
// and reads one command a line from standard input, printing one status line after each:
//   KEY (Return, Escape, UpArrow, I, F4, ...)   pressed for one frame, then released for one
//   hold KEY N                                  held for N frames, then released for one (KEY+KEY...: held together)
//   type TEXT                                   each character typed as a key press
//   touch X Y N                                 a finger held at screen point X, Y for N frames, then lifted for two
//   wait N                                      N frames with nothing pressed
//   controllers NAME, NAME...                   the controllers the host reports (Input.GetJoystickNames); "Keyboard" is the keyboard
// End of input ends the program, as does Application.Quit.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		FrontEndScenes.RegisterAll();
		Host.SetJoystickNames("Keyboard");
		Host.LoadFirstScene("TitleScreen");
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			if (Command(line))
			{
				Console.WriteLine(Status());
			}
			else
			{
				Console.Error.WriteLine("Unknown command: " + line);
			}
		}
	}

	public static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		KeyCode key;
		int frames;
		float x, y;
		switch (words[0].ToLowerInvariant())
		{
			case "wait":
				if (words.Length != 2 || !int.TryParse(words[1], out frames)) return false;
				Run(frames);
				return true;
			case "hold":
				string[] names = words.Length == 3 ? words[1].Split('+') : new string[] { "" };
				KeyCode[] keys = new KeyCode[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					if (!Key(names[i], out keys[i])) return false;
				}
				if (!int.TryParse(words[2], out frames)) return false;
				for (int i = 0; i < keys.Length - 1; i++) Host.PressKey(keys[i]);
				Press(keys[keys.Length - 1], frames, "");
				for (int i = 0; i < keys.Length - 1; i++) Host.ReleaseKey(keys[i]);
				return true;
			case "type":
				foreach (char c in line.Substring(4).TrimStart())
				{
					Press(Key(c), 1, c.ToString());
				}
				return true;
			case "controllers":
				Host.SetJoystickNames(line.Substring(words[0].Length).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
				return true;
			case "touch":
				if (words.Length != 4 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y) || !int.TryParse(words[3], out frames)) return false;
				Host.SetTouch(0, x, y);
				Run(frames);
				Host.ReleaseTouch(0);
				Run(2);
				return true;
			default:
				if (words.Length != 1 || !Key(words[0], out key)) return false;
				Press(key, 1, "");
				return true;
		}
	}

	// Runs frames until Application.Quit is called.
	public static void Run(int frames)
	{
		for (int i = 0; i < frames && !Host.QuitRequested; i++)
		{
			Host.RunFrame();
		}
	}

	static void Press(KeyCode key, int frames, string text)
	{
		Host.PressKey(key);
		Host.TypeText(text);
		Run(frames);
		Host.ReleaseKey(key);
		Run(1);
	}

	static bool Key(string name, out KeyCode key)
	{
		return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key) && !char.IsDigit(name[0]);
	}

	static KeyCode Key(char c)
	{
		KeyCode key = (KeyCode)char.ToLowerInvariant(c);
		return c < 128 && Enum.IsDefined(typeof(KeyCode), key) ? key : KeyCode.None;
	}

	// A leaderboard row's score or race time, read back from the digit sprites it shows.
	static string Shown(LeaderboardRowOSD row)
	{
		StringBuilder s = new StringBuilder();
		if (row.scoreOSD.gameObject.activeSelf)
		{
			SpriteRenderer[] digits = row.scoreOSD.GetComponentsInChildren<SpriteRenderer>(true);
			for (int i = 8; i >= 0; i--)
			{
				int digit = Array.IndexOf(row.scoreOSD.spritesDigit, digits[i].sprite);
				s.Append(digit >= 0 ? digit.ToString() : "");
			}
			return s.ToString();
		}
		TimeOSD time = row.timeOSD;
		foreach (SpriteRenderer sr in new[] { time.srTime_Minute_Tens, time.srTime_Minute_Units, time.srColon, time.srTime_Seconds_Tens, time.srTime_Seconds_Units, time.srPeriod, time.srTime_Split_Tenths, time.srTime_Split_Hundredths })
		{
			int digit = Array.IndexOf(time.spritesDigit, sr.sprite);
			s.Append(digit >= 0 ? digit.ToString() : sr.sprite == null ? "" : sr.sprite == time.spriteColon ? ":" : sr.sprite == time.spritePeriod ? "." : "-");
		}
		return s.ToString();
	}

	// The scene; in the front end the menu and its highlighted item (and the options in the options menu);
	// in a level the game's mode, state and frame and each playing ship's position, lives and score; last, the menu buttons to tap.
	public static string Status()
	{
		StringBuilder s = new StringBuilder();
		s.Append(Host.FrameCount).Append(' ').Append(Host.ActiveSceneName);
		GameData gameData = UnityEngine.Object.FindObjectOfType<GameData>();
		TitleScreen titleScreen = UnityEngine.Object.FindObjectOfType<TitleScreen>();
		if (titleScreen != null)
		{
			s.Append(" title ").Append(titleScreen.title.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture));
		}
		FrontEndGUI frontEnd = UnityEngine.Object.FindObjectOfType<FrontEndGUI>();
		if (frontEnd != null && gameData != null)
		{
			FrontEndGUI.Menu menu = gameData.menuStack[gameData.menuStackDepth];
			s.Append(' ').Append(menu).Append(' ').Append(gameData.menuItemHighlighted[(int)menu]);
			if (menu == FrontEndGUI.Menu.OptionsMenu)
			{
				s.Append(" | Sound ").Append(gameData.soundEffectsOn ? "On" : "Off").Append(", Music ").Append(gameData.musicSetting)
					.Append(", Save Replays ").Append(gameData.replaySaveSetting).Append(", One Entry/Name ").Append(gameData.oneRecordEntryPerGamerTag ? "On" : "Off")
					.Append(", Post Online ").Append(gameData.anyPlayerPostsOnlineRecord ? "Anyone" : "Named").Append(", Edge Markers ").Append(gameData.edgeMarkersOn ? "On" : "Off")
					.Append(", Look Ahead ").Append(gameData.lookAhead);
			}
			if (menu == FrontEndGUI.Menu.RecordsMissionRecordMenu || menu == FrontEndGUI.Menu.RecordsRaceRecordMenu || menu == FrontEndGUI.Menu.LevelMenu)
			{
				s.Append(" | ").Append(gameData.GetLevelName(gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex));
			}
			if (menu == FrontEndGUI.Menu.LevelMenu || menu == FrontEndGUI.Menu.GameOptionsMenu)
			{
				s.Append(" | ").Append(gameData.gameSetupFrontEnd.gameMode).Append(' ').Append(Setup(gameData.gameSetupFrontEnd));
			}
			if (menu == FrontEndGUI.Menu.PlayerSetupMenu || menu == FrontEndGUI.Menu.PlayerHandicapMenu)
			{
				for (int i = 0; i < gameData.gameSetupFrontEnd.numPlayers; i++)
				{
					s.Append(" | ").Append(PlayerSummary(GameData.players[i]));
				}
			}
			if (frontEnd.leaderboardOSD.showingLeaderboard)
			{
				s.Append(" | leaderboard ").Append(frontEnd.leaderboardOSD.headerPixelText.text);
				foreach (LeaderboardRowOSD row in frontEnd.leaderboardOSD.goLeaderboard.GetComponentsInChildren<LeaderboardRowOSD>())
				{
					if (row.gamerTagsPixelText.text.Length > 0)
					{
						s.Append(" | ").Append(row.rankPixelText.text).Append(row.rankPixelText.text.Length > 0 ? " " : "").Append(Shown(row))
							.Append(' ').Append(row.gamerTagsPixelText.text.Replace('\n', '+')).Append(row.replayOrNumLevelsPixelText.text.Length > 0 ? " (" + row.replayOrNumLevelsPixelText.text + ")" : "");
					}
				}
			}
			if (frontEnd.creditsView.gameObject.activeSelf)
			{
				s.Append(" | credits at ").Append(frontEnd.creditsView.transform.position.y.ToString("0", CultureInfo.InvariantCulture));
			}
		}
		Board board = UnityEngine.Object.FindObjectOfType<Board>();
		if (board != null)
		{
			s.Append(' ').Append(board.textMain.text).Append(" | ").Append(board.textP1.text).Append(" | ").Append(board.textP2.text);
		}
		GameEngine engine = UnityEngine.Object.FindObjectOfType<GameEngine>();
		if (engine != null)
		{
			s.Append(' ').Append(engine.gameSetup.gameMode).Append(' ').Append(engine.gameState).Append(engine.paused ? " paused" : "")
				.Append(engine.replayManager.ReplayIsRunning() ? (engine.replayManager.ReplayIsDemo() ? " demo" : " replay") : "").Append(" frame ").Append(engine.frame)
				.Append(" | ").Append(Setup(engine.gameSetup));
			if (engine.gameSetup.gameMode == GameMode.Race)
			{
				s.Append(" | race time ").Append(engine.raceTime);
			}
			if (engine.gameState == GameState.GameOver && engine.gameSetup.gameMode == GameMode.MissionCoop)
			{
				s.Append(" | mission score ").Append(engine.currentMissionRecord.score).Append(" stars ").Append(engine.currentMissionRecord.stars);
			}
			Ship[] ships = engine.shipManager != null ? engine.shipManager.shipArray : null;
			for (int i = 0; ships != null && i < ships.Length && i < GameData.maxPlayers; i++)
			{
				if (GameData.players[i].playing)
				{
					s.Append(" | ").Append(PlayerSummary(GameData.players[i])).Append(' ').Append(ships[i].x).Append(',').Append(ships[i].y)
						.Append(" lives ").Append(ships[i].lives).Append(" score ").Append(GameData.players[i].levelScore);
					if (engine.gameSetup.gameMode == GameMode.Race)
					{
						s.Append(" lap ").Append(ships[i].lap).Append(" time ").Append(ships[i].raceTime);
					}
					if (engine.gameSetup.gameMode == GameMode.PodHunter)
					{
						s.Append(" pods to collect ").Append(ships[i].numPodsStillToCollect);
					}
					if (GameData.players[i].gameResult != GameResult.NotYetSet)
					{
						s.Append(' ').Append(GameData.players[i].gameResult);
					}
				}
			}
		}
		if (Host.GuiButtons.Count > 0)
		{
			s.Append(" | tap ").Append(string.Join(", ", Host.GuiButtons));
		}
		if (Host.QuitRequested)
		{
			s.Append(" quit");
		}
		return s.ToString();
	}

	// A game's setup but its mode: level, players and the options.
	static string Setup(GameSetup g)
	{
		return (g.levelSet == LevelSet.Invalid ? "level set Invalid" : GameData.levelSetLevelPrefix[(int)g.levelSet] + (g.levelIndex + 1)) + ", players " + g.numPlayers
			+ ", laps " + g.numLapsInRace + ", lives " + g.numLives + ", to collect " + g.numPodsToCollect + ", crates " + g.numCrates
			+ ", enemies " + g.enemiesSetting + ", weapons " + OnOff(g.weaponsOn) + ", pods " + OnOff(g.podsOn) + ", collisions " + OnOff(g.shipCollisionsOn);
	}

	// A player's number, name, colour, difficulty and handicaps (weight, then the spawn powerups that are on).
	static string PlayerSummary(Player p)
	{
		string handicaps = (p.handicapOptionPowerupTripleShot ? " TripleShot" : "") + (p.handicapOptionPowerupBackshot ? " Backshot" : "")
			+ (p.handicapOptionPowerupAutoFire ? " AutoFire" : "") + (p.handicapOptionPowerupMines ? " Mines" : "") + (p.handicapOptionPowerupOneShot ? " OneShot" : "")
			+ (p.handicapOptionPowerupReverseSteer ? " ReverseSteer" : "") + (p.handicapOptionPowerupReverseGravity ? " ReverseGravity" : "")
			+ (p.handicapOptionPowerupHighGravity ? " HighGravity" : "");
		return "P" + ((int)p.index + 1) + " '" + p.gamerTag + "' " + p.playerColor + " " + p.difficulty + " weight " + p.handicapOptionWeightHandicap + handicaps;
	}

	static string OnOff(bool on)
	{
		return on ? "On" : "Off";
	}
}
