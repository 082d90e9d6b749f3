/*
 * Runs the front-end menus once per frame. It merges directional, back and select presses from
 * every assigned gamepad and the keyboard into six flags, then acts on them for the menu on top of
 * gameData.menuStack and the row that menu has highlighted in gameData.menuItemHighlighted. Before
 * that it recomputes camera size and button metrics; afterwards it recomputes row counts for menus
 * whose length depends on state, moves the highlight with wrap-around (including into leaderboard
 * rows held as negative indices), pops a menu on back, and shows, hides and positions the title,
 * logo, version text, back label and views. While isLoading is set, menu actions are skipped and
 * the frame only waits for replay data or a back press that cancels. Handlers such as PushMenu,
 * PopMenu and the Menu...Pressed methods change the stack and highlight that later steps of the
 * same frame read.
 */
using System;
using UnityEngine;

public partial class FrontEndGUI : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
        // While an overlay pauses the game the whole frame is skipped, so no input is read and
        // layout and visibility stay as they were.
        if (gameData.pauseGameForOverlay)
        {
            return;
        }

        // Each flag is true only on the frame a matching button or key goes down. Every later step
        // reads these flags instead of polling again, so one press is handled once, by whichever
        // menu is on top at that moment.
        bool leftKeyDown = false;
        bool rightKeyDown = false;
        bool upKeyDown = false;
        bool downKeyDown = false;
        bool backKeyDown = false;
        bool selectKeyDown = false;

        // Presses are OR-ed across players, so any player with an input type above None can drive
        // the menus; players without one are skipped.
        for (int playerIndex = 0; playerIndex < GameData.maxPlayers; playerIndex++)
        {
            if (GameData.players[playerIndex].inputType > InputManager.InputType.None)
            {
                // A d-pad press and a left-stick flick in the same direction count as the same
                // press.
                leftKeyDown |= inputManager.GetButtonDown(InputManager.Button.DpadLeft, (Player.Index)playerIndex) || inputManager.GetButtonDown(InputManager.Button.LSLeft, (Player.Index)playerIndex);
                rightKeyDown |= inputManager.GetButtonDown(InputManager.Button.DpadRight, (Player.Index)playerIndex) || inputManager.GetButtonDown(InputManager.Button.LSRight, (Player.Index)playerIndex);
                upKeyDown |= inputManager.GetButtonDown(InputManager.Button.DpadUp, (Player.Index)playerIndex) || inputManager.GetButtonDown(InputManager.Button.LSUp, (Player.Index)playerIndex);
                downKeyDown |= inputManager.GetButtonDown(InputManager.Button.DpadDown, (Player.Index)playerIndex) || inputManager.GetButtonDown(InputManager.Button.LSDown, (Player.Index)playerIndex);
                // B or Back means back, and A or Start means select.
                backKeyDown |= inputManager.GetButtonDown(InputManager.Button.B, (Player.Index)playerIndex) || inputManager.GetButtonDown(InputManager.Button.Back, (Player.Index)playerIndex);
                selectKeyDown |= inputManager.GetButtonDown(InputManager.Button.A, (Player.Index)playerIndex) || inputManager.GetButtonDown(InputManager.Button.Start, (Player.Index)playerIndex);
            }
        }

        // Keyboard arrows, Escape and Return are merged on top of the gamepad flags. Back also
        // counts a mouse click or touch on the on-screen back label, as reported by
        // WasBackButtonPressedWithMouseOrTouch.
        leftKeyDown |= Input.GetKeyDown(KeyCode.LeftArrow);
        rightKeyDown |= Input.GetKeyDown(KeyCode.RightArrow);
        upKeyDown |= Input.GetKeyDown(KeyCode.UpArrow);
        downKeyDown |= Input.GetKeyDown(KeyCode.DownArrow);
        backKeyDown |= Input.GetKeyDown(KeyCode.Escape) || WasBackButtonPressedWithMouseOrTouch();
        selectKeyDown |= Input.GetKeyDown(KeyCode.Return);

        // Sets the orthographic half-height so that one world unit covers pixelScaleGlobal screen
        // pixels; e.g. a 1080-pixel-high view at scale 3 gives 1080 / 6 = 180, a view 360 units
        // tall.
        theCamera.orthographicSize = (float)theCamera.pixelHeight / (gameData.pixelScaleGlobal * 2);
        // Button sizes are recomputed every frame so they follow scale changes; at scale 3 the
        // widths are 420 and 630.
        buttonWidth = gameData.pixelScaleGlobal * 140;
        buttonWidthLong = buttonWidth * 3 / 2;
        // The (int)(8 / aspect) term makes buttons taller on narrower screens: at 16:9 (aspect
        // 1.78) it is 4, giving 20 × scale, and at 5:4 (aspect 1.25) it is 6, giving 22 × scale.
        // The gap is height × 6 / 5 in integer math, so a height of 60 gives 72.
        buttonHeight = gameData.pixelScaleGlobal * (16 + (int)(8 / theCamera.aspect));
        buttonGap = buttonHeight * 6 / 5;

        // During loading this block only watches for replay data to arrive or for back to cancel;
        // the menu handling further down is gated on !isLoading.
        if (isLoading)
        {
            // playReplayOnTempDataUpdate marks a load that is waiting for replay data. Once
            // GameData raises replayTempDataJustUpdated, both flags are cleared so the arrival is
            // handled only once.
            if (playReplayOnTempDataUpdate && GameData.replayTempDataJustUpdated)
            {
                // Demo playback and returning via the title screen are cleared so only the replay
                // path can be taken by the level load.
                playReplayOnTempDataUpdate = false;
                GameData.replayTempDataJustUpdated = false;
                gameData.playDemoOnGameEngineLoad = false;
                gameData.returnToFrontEndViaTitleScreen = false;
                // Valid data starts the game level in replay mode. Invalid data ends loading, so
                // the menus respond again from the next frame. Either way the return skips the
                // rest of this frame.
                if (gameData.IsReplayTempDataValid())
                {
                    gameData.playReplayOnGameEngineLoad = true;
                    gameData.LoadGameLevelFromReplayTempData();
                }
                else
                {
                    gameData.playReplayOnGameEngineLoad = false;
                    isLoading = false;
                }
                return;
            }

            if (backKeyDown)
            {
                // Back cancels a pending load by clearing every launch flag the valid-data path
                // would set, then dropping isLoading.
                playReplayOnTempDataUpdate = false;
                GameData.replayTempDataJustUpdated = false;
                gameData.playDemoOnGameEngineLoad = false;
                gameData.playReplayOnGameEngineLoad = false;
                gameData.returnToFrontEndViaTitleScreen = false;
                isLoading = false;
            }
        }
                
        if (!isLoading)
		{
            // CheckForMatchFourGameStart is run only on the main menu and player setup screens,
            // before either of them handles input below.
            if (gameData.menuStack[gameData.menuStackDepth] == Menu.MainMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerSetupMenu)
            {
                CheckForMatchFourGameStart();
            }

            // F9 reads the replay file UserReplay.rpl from the save directory. Only if
            // LoadReplayTempData reports success does the frame enter loading and start the level
            // in replay mode, with demo playback and title-screen return cleared.
            if (Input.GetKeyDown(KeyCode.F9) && gameData.LoadReplayTempData(GameData.GetSaveDirectoryPath() + "UserReplay.rpl"))
            {
                isLoading = true;
                gameData.playDemoOnGameEngineLoad = false;
                gameData.playReplayOnGameEngineLoad = true;
                gameData.returnToFrontEndViaTitleScreen = false;
                gameData.LoadGameLevelFromReplayTempData();
            }
        }

        // Player setup and handicap screens have their own update handlers. When a handler returns
        // true, the rest of this frame is skipped, including row counts, navigation, back handling
        // and all visibility and layout updates.
        if (!isLoading && gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerSetupMenu && UpdateForPlayerSetupMenu())
        {
            return;
        }

        if (!isLoading && gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerHandicapMenu && UpdateForPlayerHandicapMenu())
        {
            return;
        }

        if (!isLoading)
		{
			// Each menu keeps its own highlighted row in menuItemHighlighted, indexed by its Menu
			// value, so returning to a menu restores its row. The inner switches map that row
			// number to a handler.
			switch (gameData.menuStack[gameData.menuStackDepth])
			{
			    case Menu.MainMenu:
				    if (selectKeyDown)
				    {
					    switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
					    {
					        case 0:
					            MenuStartGamePressed();
					            break;

					        case 1:
					            MenuRecordsPressed();
					            break;

					        case 2:
					            MenuOptionsPressed();
					            break;

					        case 3:
						        MenuHelpPressed();
						        break;

					        case 4:
						        MenuCreditsPressed();
						        break;

					        case 5:
						        MenuQuitPressed();
						        break;
    				    }
    			    }
    			    break;

			    // Row 2 here exists only when menuItemsNum allows three rows, which the sign-in
			    // check near the end of the frame sets.
			    case Menu.RecordsLocalOrOnlineMenu:
				    if (selectKeyDown)
				    {
					    switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
					    {
					        case 0:
					            MenuLocalRecordsPressed();
					            break;

					        case 1:
					            MenuOnlineRecordsPressed();
					            break;

					        case 2:
						        // MenuAchievementsPressed receives false from this menu and true
						        // from the records game mode menu.
						        MenuAchievementsPressed(false);
						        break;
    					}
    				}
    				break;

			    case Menu.RecordsGameModeMenu:
				    if (selectKeyDown)
				    {
					    switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
					    {
					        case 0:
					            MenuMissionRecordsPressed();
					            break;

					        case 1:
					            MenuRaceRecordsPressed();
					            break;

					        case 2:
					            MenuAchievementsPressed(true);
					            break;
					    }
    				}
    				break;

			    case Menu.RecordsLevelSetMenu:
				    if (selectKeyDown)
				    {
                        // Only level sets supported by the current game mode are listed, so the
                        // highlighted row is mapped back to a LevelSet by counting supported sets
                        // in order. E.g. with sets 0 and 2 supported, row 1 selects set 2. A row
                        // with no matching set selects nothing.
                        int menuItemIndex = 0;
					    int selectedItemIndex = gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]];
                        for (int levelSet = 0; levelSet < 4; levelSet++)
                        {
                            if (GameData.levelSetIsSupportedInGameMode[(int)gameData.gameSetupFrontEnd.gameMode][levelSet])
                            {
                                if (menuItemIndex == selectedItemIndex)
                                {
                                    MenuRecordsLevelSetSet((LevelSet)levelSet);
                                    break;
                                }
                                menuItemIndex++;
                            }
                        }
                    }
                    break;

				case Menu.RecordsOverallAndRunningMissionRecordMenu:
                    if (selectKeyDown)
                    {
                        // Row 0 opens mission co-op records. Row 1 steps the leaderboard: from
                        // hidden, showOverallLeaderboard is set and then MenuToggleLeaderboard is
                        // called; while the overall board shows, the flag is cleared and the
                        // thumbnail, record and leaderboard are refreshed in place; with a
                        // non-overall board showing, MenuToggleLeaderboard is called with the flag
                        // left false.
                        if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] == 0)
                        {
                            MenuRecordsGameModeSet(GameMode.MissionCoop);
                        }
                        else if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] == 1)
                        {
                            if (gameData.showLeaderboard && gameData.showOverallLeaderboard)
                            {
                                gameData.showOverallLeaderboard = false;
                                SetMapThumbnailAndRecordAndLeaderboard();
                                PlayButtonClick();
                            }
                            else
                            {
                                if (!gameData.showLeaderboard)
                                {
                                    gameData.showOverallLeaderboard = true;
                                }
                                MenuToggleLeaderboard();
                            }
                        }
                        else
                        {
                            // Rows from 2 up open the running-record clear confirmation. That row
                            // exists only in the three-row state computed near the end of the
                            // frame.
                            PushMenu(Menu.RecordsClearRunningRecordConfirmationMenu, true);
                        }
                    }
                    break;

				case Menu.RecordsMissionRecordMenu:
				    if (selectKeyDown)
				    {
				        // Row 0 on select and right both go to the next level, and left goes to
				        // the previous one. Left and right act whatever row is highlighted,
				        // including leaderboard rows held as negative values.
				        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
					    {
				            case 0:
                                MenuLevelIncrement();
				                break;
				            case 1:
                                MenuToggleLeaderboard();
				                break;
				            case 2:
                                // This row is present only when the record menu has three rows,
                                // which the leaderboard view mode controls further down.
                                PushMenu(Menu.RecordsClearRecordConfirmationMenu, true);
				                break;
    					}
    				}
    				if (leftKeyDown)
    				{
                        MenuLevelDecrement();
				    }
    				if (rightKeyDown)
    				{
                        MenuLevelIncrement();
    				}
				    break;

				case Menu.RecordsRaceRecordMenu:
				    if (selectKeyDown)
				    {
				        // Same rows and handling as the mission record menu above.
				        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
					    {
				            case 0:
                                MenuLevelIncrement();
				                break;
				            case 1:
                                MenuToggleLeaderboard();
				                break;
				            case 2:
                                PushMenu(Menu.RecordsClearRecordConfirmationMenu, true);
				                break;
    					}
    				}
				    if (leftKeyDown)
    				{
                        MenuLevelDecrement();
				    }
    				if (rightKeyDown)
    				{
                        MenuLevelIncrement();
				    }
				    break;

				case Menu.RecordsClearRecordsMenu:
			        if (selectKeyDown)
			        {
                        // Row 0 backs out without clearing anything; rows 1 and 2 clear all
                        // mission or all race records.
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
                        {
                            case 0:
                                MenuBackPressed();
                                break;

                            case 1:
                                MenuClearAllMissionRecordsPressed();
                                break;

                            case 2:
                                MenuClearAllRaceRecordsPressed();
                                break;
                        }
                    }
				    break;

				case Menu.RecordsClearRecordConfirmationMenu:
			        if (selectKeyDown)
			        {
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
                        {
                            case 0:
                                MenuBackPressed();
                                break;

                            case 1:
                                // Row 1 passes true and row 2 passes false to
                                // MenuClearRecordPressed.
                                MenuClearRecordPressed(true);
                                // After PopMenu the top of the stack is the parent menu, so the
                                // following reset to row 0 lands on that parent, not on the
                                // confirmation.
                                PopMenu(true);
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                                break;

                            case 2:
                                MenuClearRecordPressed(false);
                                PopMenu(true);
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                                break;
                        }
                    }
				    break;

				case Menu.RecordsClearRunningRecordConfirmationMenu:
			        if (selectKeyDown)
			        {
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
                        {
                            case 0:
                                MenuBackPressed();
                                break;

                            case 1:
                                // Mirrors the record confirmation above, but for the running
                                // record, with the same pop-then-reset order.
                                MenuClearRunningRecordPressed(true);
                                PopMenu(true);
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                                break;

                            case 2:
                                MenuClearRunningRecordPressed(false);
                                PopMenu(true);
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                                break;
                        }
                    }
			        break;

				// Achievements, help and credits take no select input here. They still get up/down
				// navigation, back handling and their view toggling further down.
				case Menu.AchievementsMenu:
				    break;

				case Menu.OptionsMenu:
				    // Options react to select, left and right alike. For the ranged rows (music,
				    // replay save, look-ahead) left decrements and select or right increments. The
				    // on-off rows toggle on any of the three.
				    if (selectKeyDown || leftKeyDown || rightKeyDown)
				    {
				        switch(gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
				        {
				            case 0:
                                MenuOptionsSoundEffectsPressed();
				                break;
				            case 1:
				                if (leftKeyDown)
				                {
                                    MenuOptionsMusicSettingDecrement();
				                }
				                else
				                {
                                    MenuOptionsMusicSettingIncrement();
                                }
				                break;
				            case 2:
				                if (leftKeyDown)
				                {
                                    MenuOptionsReplaySaveSettingDecrement();
				                }
				                else
				                {
                                    MenuOptionsReplaySaveSettingIncrement();
                                }
				                break;
				            case 3:
                                MenuOptionsOneRecordEntryPerGamerTagPressed();
				                break;
				            case 4:
                                MenuOptionsAnyPlayerReportsOnlineRecordPressed();
				                break;
				            case 5:
                                MenuOptionsEdgeMarkersPressed();
				                break;
				            case 6:
				                if (leftKeyDown)
				                {
                                    MenuOptionsDecrementLookAhead();
				                }
				                else
				                {
                                    MenuOptionsIncrementLookAhead();
                                }
				                break;
				            case 7:
                                MenuOptionsKeyboardOptionsPressed();
				                break;
				            case 8:
                                MenuOptionsVideoOptionsPressed();
				                break;
    					}
    				}
				    break;

				case Menu.KeyboardSetupMenu:
				    if (selectKeyDown)
				    {
				        // Select on rows 0 to 10 starts editing that key's binding.
				        int menuItemHighlighted = gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]];
				        if (menuItemHighlighted == 11)    // Restore defaults
                        {
						    inputManager.ResetKeyboardButtonsToDefault();
				        }
				        else
				        {
                            keyboardSetup.EditKeyIndex(gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]);
    				    }
    				    // The click plays for both restore and edit.
    				    PlayButtonClick();
    				}
    				else if (keyboardSetup.editingKey && Input.anyKeyDown && (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] < 11))
    				{
    					// While editing, the first later frame with any key down assigns the first
    					// KeyCode, in enum value order, that is currently held. If no held key is
    					// found, nothing is assigned this frame. Frames with select down take the
    					// branch above, so the key press that opened editing is not captured, and
    					// Return pressed while editing goes to EditKeyIndex again rather than
    					// being assigned.
    					Array keyCodeEnumArray = Enum.GetValues(typeof(KeyCode));

        				foreach (KeyCode code in keyCodeEnumArray)
	        			{
				            if (Input.GetKey(code))
				            {
				                int keyIndexToSet = gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]];
                                keyboardSetup.SetKeyCodeForKeyIndex(keyIndexToSet, code);
                                PlayButtonClick();
					            break;
					        }
    					}
    				}
				    break;

				case Menu.VideoOptionsMenu:
				    // Video options follow the options pattern: left decrements and select or
				    // right increments resolution and overscan. Fullscreen toggles on any of the
				    // three.
				    if (selectKeyDown || leftKeyDown || rightKeyDown)
				    {
				        switch(gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
				        {
				            case 0:
				                if (leftKeyDown)
				                {
                                    MenuVideoOptionsResolutionDecrement();
				                }
				                else
				                {
                                    MenuVideoOptionsResolutionIncrement();
                                }
				                break;
				            case 1:
                                MenuVideoOptionsToggleFullscreenPressed();
				                break;
				            case 2:
				                if (leftKeyDown)
				                {
                                    MenuVideoOptionsOverscanDecrement();
				                }
				                else
				                {
                                    MenuVideoOptionsOverscanIncrement();
                                }
				                break;
    					}
    				}
				    break;

			    case Menu.HelpMenu:
				    break;

			    case Menu.CreditsMenu:
				    break;

			    case Menu.QuitConfirmationMenu:
	                if (selectKeyDown)
			        {
                        // Row 0 backs out and row 1 confirms quitting.
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
                        {
                            case 0:
                                MenuBackPressed();
                                break;

                            case 1:
                                MenuQuitConfirmationPressed();
                                break;
                        }
                    }
			        break;

			    case Menu.NumPlayersMenu:
	                if (selectKeyDown)
			        {
                        switch(gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
                        {
                            case 0:
                            case 1:
                            case 2:
                            case 3:
                                // Rows 0 to 3 set the player count to row + 1, so row 2 means
                                // three players, before MenuNumPlayersPressed acts on it.
                                gameData.gameSetupFrontEnd.numPlayers = gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] + 1;
                                MenuNumPlayersPressed();
                                break;
                        }
                    }
				    break;

			    case Menu.PlayerSetupMenu:
	                // Select does nothing in this switch for player setup; that screen's handler
	                // ran earlier in the frame.
	                if (selectKeyDown)
			        {
                    }
				    break;

			    case Menu.GameModeMenu:
                    if (selectKeyDown)
			        {
                        // When only the restricted modes are listed, row 0 means MissionCoop and
                        // every other row means Race.
                        if (showingRestrictedGameModesOnGameModeMenu)
			            {
			                if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] == 0)
			                {
                                MenuGameModeSet(GameMode.MissionCoop);
			                }
			                else
			                {
                                MenuGameModeSet(GameMode.Race);
                            }
                        }
                        else
                        {
                            // Otherwise the row index is cast straight to GameMode, so the listed
                            // order has to match the enum order.
                            MenuGameModeSet((GameMode)gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]);
                        }
                    }
				    break;

                case Menu.LevelSetMenu:
                    if (selectKeyDown)
                    {
                        // Same supported-set counting as the records level set menu, but the
                        // choice goes to MenuLevelSetSet.
                        int menuItemIndex = 0;
                        int selectedItemIndex = gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]];
                        for (int levelSet = 0; levelSet < 4; levelSet++)
                        {
                            if (GameData.levelSetIsSupportedInGameMode[(int)gameData.gameSetupFrontEnd.gameMode][levelSet])
                            {
                                if (menuItemIndex == selectedItemIndex)
                                {
                                    MenuLevelSetSet((LevelSet)levelSet);
                                    break;
                                }
                                menuItemIndex++;
                            }
                        }
                    }
                    break;

                case Menu.LevelMenu:
				    if (selectKeyDown)
				    {
                        // Both lock checks are computed first because several rows start the level
                        // or open game options and must refuse a locked level. A demo lock leads
                        // to the unlock screen; a completion lock only plays the locked sound, and
                        // only when sound effects are on.
                        bool levelIsLockedForDemoVersion = gameData.LevelIsLockedForDemoVersion(gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex);
                        bool levelIsLockedDueToCompletionLevel = gameData.LevelIsLockedDueToCompletionLevel(gameData.gameSetupFrontEnd.gameMode, gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex);
                        
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
				        {
				            case 0:
                                // Row 0 moves to the next level on select.
                                MenuLevelIncrement();
				                break;
				            case 1:
				                // Row 1 depends on the mode: the leaderboard toggle in co-op, the
				                // start row in versus, and the laps, lives or pods setting in
				                // race, dogfight and pod hunter.
				                switch (gameData.gameSetupFrontEnd.gameMode)
				                {
				                    case GameMode.MissionCoop:
                                        MenuToggleLeaderboard();
				                        break;

				                    case GameMode.MissionVersus:
                                        if (levelIsLockedForDemoVersion)
                                        {
                                            MenuUnlockFullGamePressed();
                                        }
                                        else if (levelIsLockedDueToCompletionLevel)
                                        {
                                            if (gameData.soundEffectsOn)
                                            {
                                                audioSourceSoundFX.PlayOneShot(audioLevelIsLocked);
                                            }
                                        }
                                        else
                                        {
                                            PushMenu(Menu.GameOptionsMenu, true);
                                        }
				                        break;

				                    case GameMode.Race:
                                        MenuNumLapsIncrement();
				                        break;
				                        
				                    case GameMode.Dogfight:
                                        MenuNumLivesIncrement();
				                        break;

				                    case GameMode.PodHunter:
                                        MenuNumPodsToCollectIncrement();
				                        break;
			                    }
				                break;
				            case 2:
				                // Row 2 is the start row in co-op, which loads the level directly
				                // without game options. In a race at the record lap count it is
				                // the leaderboard toggle. In other modes and race lap counts it is
				                // the start row that opens game options.
				                switch (gameData.gameSetupFrontEnd.gameMode)
				                {
				                    case GameMode.MissionCoop:
                                        if (levelIsLockedForDemoVersion)
                                        {
                                            MenuUnlockFullGamePressed();
                                        }
                                        else if (levelIsLockedDueToCompletionLevel)
                                        {
                                            if (gameData.soundEffectsOn)
                                            {
                                                audioSourceSoundFX.PlayOneShot(audioLevelIsLocked);
                                            }
                                        }
                                        else
                                        {
                                            MenuLoadLevelPressed();
                                        }
				                        break;

                                    case GameMode.Race:
                                        // A race at GameData.numLapsInRaceForRecords gets the
                                        // extra leaderboard row here, which pushes its start row
                                        // down to row 3.
                                        if (gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords)
                                        {
                                            MenuToggleLeaderboard();
                                        }
                                        else if (levelIsLockedForDemoVersion)
                                        {
                                            MenuUnlockFullGamePressed();
                                        }
                                        else if (levelIsLockedDueToCompletionLevel)
                                        {
                                            if (gameData.soundEffectsOn)
                                            {
                                                audioSourceSoundFX.PlayOneShot(audioLevelIsLocked);
                                            }
                                        }
                                        else
                                        {
                                            PushMenu(Menu.GameOptionsMenu, true);
                                        }
				                        break;

                                    default:
                                        if (levelIsLockedForDemoVersion)
                                        {
                                            MenuUnlockFullGamePressed();
                                        }
                                        else if (levelIsLockedDueToCompletionLevel)
                                        {
                                            if (gameData.soundEffectsOn)
                                            {
                                                audioSourceSoundFX.PlayOneShot(audioLevelIsLocked);
                                            }
                                        }
                                        else
                                        {
                                            PushMenu(Menu.GameOptionsMenu, true);
                                        }
                                        break;
				                }
				                break;
				            case 3:
                                // Row 3 exists only in a race at the record lap count, per the row
                                // count set further down, and is the start row there.
                                if (levelIsLockedForDemoVersion)
                                {
                                    MenuUnlockFullGamePressed();
                                }
                                else if (levelIsLockedDueToCompletionLevel)
                                {
                                    if (gameData.soundEffectsOn)
                                    {
                                        audioSourceSoundFX.PlayOneShot(audioLevelIsLocked);
                                    }
                                }
                                else
                                {
                                    PushMenu(Menu.GameOptionsMenu, true);
                                }
				                break;
    				    }
				    }

	                // Left on row 1 lowers the mode's setting, or the level in the mission modes.
	                // On the start row of a race (row 2 with other lap counts, row 3 at the record
	                // lap count) it moves the highlight up one row instead. Any other row,
	                // leaderboard rows included, goes to the previous level.
	                if (leftKeyDown)
			        {
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
				        {
				            case 1:
                                switch (gameData.gameSetupFrontEnd.gameMode)
				                {
				                    case GameMode.MissionCoop:
                                        MenuLevelDecrement();
				                        break;

				                    case GameMode.MissionVersus:
                                        MenuLevelDecrement();
				                        break;

				                    case GameMode.Race:
                                        MenuNumLapsDecrement();
				                        break;
				                        
				                    case GameMode.Dogfight:
                                        MenuNumLivesDecrement();
				                        break;

				                    case GameMode.PodHunter:
                                        MenuNumPodsToCollectDecrement();
				                        break;
			                    }
				                break;
				            case 2:
				                if (gameData.gameSetupFrontEnd.gameMode == GameMode.Race)
				                {
				                    if (gameData.gameSetupFrontEnd.numLapsInRace != GameData.numLapsInRaceForRecords)
				                    {
				            	        // Row 2 is the start row in this case, so the highlight
				            	        // moves to the laps row.
				            	        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]--;
					                }
				                    else
				                    {
                                        MenuLevelDecrement();
                                    }
				                }
				                else
				                {
                                    MenuLevelDecrement();
				                }
				                break;
				            case 3:
				            	gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]--;
				                break;
                            default:
                                MenuLevelDecrement();
                                break;
    					}
    				}

    				// Right mirrors left, except on row 2 of a race: at the record lap count it
    				// moves the highlight down to the start row, and with other lap counts it does
    				// nothing. Row 3 and other rows go to the next level.
    				if (rightKeyDown)
			        {
                        switch (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
				        {
				            case 1:
                                switch (gameData.gameSetupFrontEnd.gameMode)
				                {
				                    case GameMode.MissionCoop:
                                        MenuLevelIncrement();
				                        break;

				                    case GameMode.MissionVersus:
                                        MenuLevelIncrement();
				                        break;

				                    case GameMode.Race:
                                        MenuNumLapsIncrement();
				                        break;
				                        
				                    case GameMode.Dogfight:
                                        MenuNumLivesIncrement();
				                        break;

				                    case GameMode.PodHunter:
                                        MenuNumPodsToCollectIncrement();
				                        break;
			                    }
				                break;
				            case 2:
				                if (gameData.gameSetupFrontEnd.gameMode == GameMode.Race)
				                {
				                    if (gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords)
				                    {
				            	        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]++;
					                }
				                }
				                else
				                {
                                    MenuLevelIncrement();
				                }
				                break;
				            case 3:
				            	MenuLevelIncrement();
				                break;
                            default:
                                MenuLevelIncrement();
                                break;
    					}
    				}
				    break;

			    case Menu.GameOptionsMenu:
				    // Row 0 starts the level only on select. The other rows react to select, left
				    // and right; for enemies, left lowers and select or right raises the setting.
				    if (selectKeyDown || leftKeyDown || rightKeyDown)
				    {
				        switch(gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]])
				        {
				            case 0:
				                if (selectKeyDown)
				                {
                                    MenuLoadLevelPressed();
				                }
				                break;
				            case 1:
				                if (leftKeyDown)
				                {
                                    MenuGameOptionsEnemiesSettingDecrement();
				                }
				                else
				                {
                                    MenuGameOptionsEnemiesSettingIncrement();
                                }
				                break;
				            case 2:
                                MenuGameOptionsWeaponsPressed();
				                break;
				            case 3:
                                MenuGameOptionsPodsPressed();
				                break;
				            case 4:
                                MenuGameOptionsCollisionsPressed();
				                break;
				            case 5:
                                MenuGameOptionsHandicapsPressed();
				                break;
    				    }
    				}
				    break;

			    case Menu.PlayerHandicapMenu:
	                if (selectKeyDown)
			        {
                    }
				    break;

			    case Menu.UnlockFullGameMenu:
				    if (selectKeyDown)
				    {
				        // Any highlighted row buys on select.
				        MenuBuyNowPressed();
    				}
				    break;
		    }
		}

        // Row counts are recomputed after the menu actions, so this frame's navigation uses them
        // and the next frame's dispatch sees them. The records source menu has a third row only
        // while a player is signed in; without sign-in the highlight is pulled back from row 2 to
        // row 1. Without achievement and leaderboard support the count is left unchanged.
        if (gameData.achievementsAndLeaderboardsAreSupported)
        {
            if (gameData.APlayerIsSignedIn()) {
                menuItemsNum[(int)Menu.RecordsLocalOrOnlineMenu] = 3;
            } else
            {
                menuItemsNum[(int)Menu.RecordsLocalOrOnlineMenu] = 2;
                if (gameData.menuItemHighlighted[(int)Menu.RecordsLocalOrOnlineMenu] > 1) {
                    gameData.menuItemHighlighted[(int)Menu.RecordsLocalOrOnlineMenu] = 1;
                }
            }
        }

        int numMenuItemsForRecordsLevelMenu;
        // Level menu length: 4 in a race at the record lap count, 2 in mission versus, 3
        // otherwise.
        if (gameData.gameSetupFrontEnd.gameMode == GameMode.Race && gameData.gameSetupFrontEnd.numLapsInRace == GameData.numLapsInRaceForRecords)
        {
            numMenuItemsForRecordsLevelMenu = 4;
        } else if (gameData.gameSetupFrontEnd.gameMode == GameMode.MissionVersus)
        {
            numMenuItemsForRecordsLevelMenu = 2;
        }
        else
        {
            numMenuItemsForRecordsLevelMenu = 3;
        }

        
        // The clamp stops a mode or lap change that shortens the menu from leaving the highlight
        // past the last row. Negative leaderboard-row values are below the limit and are left as
        // they are.
        if (gameData.menuItemHighlighted[(int)Menu.LevelMenu] >= numMenuItemsForRecordsLevelMenu)
        {
            gameData.menuItemHighlighted[(int)Menu.LevelMenu] = numMenuItemsForRecordsLevelMenu - 1;
        }
        menuItemsNum[(int)Menu.LevelMenu] = numMenuItemsForRecordsLevelMenu;

        int numMenuItemsForRecordsForGameModeMenu;
        // The record menus lose their third row, the clear-record row, whenever a leaderboard
        // shows in a non-local view. Both menus' highlights are then clamped to row 1.
        if (!gameData.showLeaderboard || gameData.GetLeaderboardViewMode() == LeaderboardViewMode.Local)
        {
            numMenuItemsForRecordsForGameModeMenu = 3;
        }
        else
        {
            numMenuItemsForRecordsForGameModeMenu = 2;
            if (gameData.menuItemHighlighted[(int)Menu.RecordsMissionRecordMenu] >= numMenuItemsForRecordsForGameModeMenu)
            {
                gameData.menuItemHighlighted[(int)Menu.RecordsMissionRecordMenu] = numMenuItemsForRecordsForGameModeMenu - 1;
            }
            if (gameData.menuItemHighlighted[(int)Menu.RecordsRaceRecordMenu] >= numMenuItemsForRecordsForGameModeMenu)
            {
                gameData.menuItemHighlighted[(int)Menu.RecordsRaceRecordMenu] = numMenuItemsForRecordsForGameModeMenu - 1;
            }
        }

        menuItemsNum[(int)Menu.RecordsMissionRecordMenu] = numMenuItemsForRecordsForGameModeMenu;
        menuItemsNum[(int)Menu.RecordsRaceRecordMenu] = numMenuItemsForRecordsForGameModeMenu;


        int numMenuItemsForOverallAndRunningMissionRecordMenu;
        // The running-record clear row exists only while a local, non-overall leaderboard shows.
        // Otherwise the menu has two rows and its highlight is clamped.
        if (gameData.showLeaderboard && !gameData.showOverallLeaderboard && gameData.GetLeaderboardViewMode() == LeaderboardViewMode.Local)
        {
            numMenuItemsForOverallAndRunningMissionRecordMenu = 3;
        }
        else
        {
            numMenuItemsForOverallAndRunningMissionRecordMenu = 2;
            if (gameData.menuItemHighlighted[(int)Menu.RecordsOverallAndRunningMissionRecordMenu] >= numMenuItemsForOverallAndRunningMissionRecordMenu)
            {
                gameData.menuItemHighlighted[(int)Menu.RecordsOverallAndRunningMissionRecordMenu] = numMenuItemsForOverallAndRunningMissionRecordMenu - 1;
            }
        }
        menuItemsNum[(int)Menu.RecordsOverallAndRunningMissionRecordMenu] = numMenuItemsForOverallAndRunningMissionRecordMenu;



        // Navigation and back run only when not loading and on frames without select. A select
        // that pushed or popped a menu this frame therefore does not also move the new top menu's
        // highlight or pop it.
        if (!isLoading && !selectKeyDown)
		{
            if (upKeyDown)
            {
                // On level and record menus with a leaderboard shown, values below zero select
                // leaderboard rows, and only rows for which IsRowShowingReplayR is true are stops.
                // Up maps row r to -(10 - r), so -1 is row 9 and -10 is row 0.
                if (gameData.showLeaderboard && leaderboardOSD.showingLeaderboard && (gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsMissionRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsRaceRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.LevelMenu))
                {
                    // At -10 or below there is no row above, so the highlight wraps to the last
                    // menu row.
                    if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] > -10)
                    {
                        if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] <= 0)
                        {
                            bool foundRowShowingR = false;
                            // The search starts on the row above the current one: from 0 it starts
                            // at row 9, and a hit there gives -1; from -1 it starts at row 8. With
                            // no replay row above, the highlight wraps to the last menu row.
                            for (int rowIndex = 9 + gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]; rowIndex >= 0; rowIndex--)
                            {
                                if (leaderboardOSD.IsRowShowingReplayR(rowIndex))
                                {
                                    gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = -(10 - rowIndex);
                                    foundRowShowingR = true;
                                    break;
                                }
                            }
                            
                            if (!foundRowShowingR)
                            {
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = menuItemsNum[(int)gameData.menuStack[gameData.menuStackDepth]] - 1;
                            }
                        }
                        else
                        {
                            // A positive row simply moves up one.
                            gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]--;
                        }

                    }
                    else
                    {
                        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = menuItemsNum[(int)gameData.menuStack[gameData.menuStackDepth]] - 1;
                    }
                }
                else
                {
                    if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] > 0)
                    {
                        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]--;
                    }
                    else
                    {
                        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = menuItemsNum[(int)gameData.menuStack[gameData.menuStackDepth]] - 1;
                    }
                }
            }

		    if (downKeyDown)
            {
                if (gameData.showLeaderboard && leaderboardOSD.showingLeaderboard && (gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsMissionRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsRaceRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.LevelMenu))
                {
                    // Below the last menu row, down either steps within the leaderboard or
                    // increments. From -1, the bottom leaderboard row, the increment lands on row
                    // 0.
                    if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] < menuItemsNum[(int)gameData.menuStack[gameData.menuStackDepth]] - 1)
                    {
                        if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] < -1)
                        {
                            bool foundRowShowingR = false;
                            // Down maps row r back to -(numRows - r). With numRows 10 and the
                            // highlight at -3 (row 7), the search starts at row 8. If no replay
                            // row lies below, the highlight goes to row 0.
                            for (int rowIndex = leaderboardOSD.numRows + 1 + gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]; rowIndex < leaderboardOSD.numRows; rowIndex++)
                            {
                                if (leaderboardOSD.IsRowShowingReplayR(rowIndex))
                                {
                                    gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = -(leaderboardOSD.numRows - rowIndex);
                                    foundRowShowingR = true;
                                    break;
                                }
                            }

                            if (!foundRowShowingR)
                            {
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                            }
                        }
                        else
                        {
                            gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]++;
                        }
                    }
                    else
                    {
                        // Down from the last menu row wraps into the leaderboard at its topmost
                        // replay row, e.g. row 0 gives -numRows. With no replay rows it wraps to
                        // row 0 as usual.
                        bool foundRowShowingR = false;
                        for (int rowIndex = 0; rowIndex < leaderboardOSD.numRows; rowIndex++)
                        {
                            if (leaderboardOSD.IsRowShowingReplayR(rowIndex))
                            {
                                gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = -(leaderboardOSD.numRows - rowIndex);
                                foundRowShowingR = true;
                                break;
                            }
                        }

                        if (!foundRowShowingR)
                        {
                            gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                        }
                    }
                }
                else
                {
                    // Plain menus wrap: down from the last row goes to 0, and up from 0 goes to
                    // menuItemsNum - 1.
                    if (gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] < menuItemsNum[(int)gameData.menuStack[gameData.menuStackDepth]] - 1)
                    {
                        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]]++;
                    }
                    else
                    {
                        gameData.menuItemHighlighted[(int)gameData.menuStack[gameData.menuStackDepth]] = 0;
                    }
                }
            }
            
            if (backKeyDown)
            {
                // Back on player setup is ignored while any active player is editing a name, so
                // Escape or B pressed during name entry does not leave the screen. Only the first
                // numPlayers panels are checked. Every other menu pops one level.
                if (gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerSetupMenu)
                {
                    bool isAnyGameTagBeingEdited = false;
                    for (int playerIndex = 0; playerIndex < gameData.gameSetupFrontEnd.numPlayers; playerIndex++)
                    {
                        if (playerSetup[playerIndex].editingName)
                        {
                            isAnyGameTagBeingEdited = true;
                            break;
                        }
                    }

                    if (!isAnyGameTagBeingEdited)
                    {
                        PopMenu(true);
                    }
                }
                else
                {
                    PopMenu(true);
                }
            }
        }

        // The screen-edge border shows only while the overscan row of video options is
        // highlighted, and is hidden otherwise, including during loading.
        if (gameData.menuStack[gameData.menuStackDepth] == Menu.VideoOptionsMenu && gameData.menuItemHighlighted[(int)Menu.VideoOptionsMenu] == overscanVideoOptionsMenuItemIndex)
        {
            edgeBorderSet.Show();
        }
        else
        {
            edgeBorderSet.Hide();
        }

        if (!isLoading)
        {
            // The big title is hidden on help, achievements, options and keyboard setup. It is
            // also hidden on player setup and handicap with four players, or with three on screens
            // narrower than 14:9 (about 1.56), and on level or record menus while a leaderboard is
            // displayed. During loading it is shown.
            if (gameData.menuStack[gameData.menuStackDepth] == Menu.HelpMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.AchievementsMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.OptionsMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.KeyboardSetupMenu
                || ((gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerSetupMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerHandicapMenu) && ((gameData.gameSetupFrontEnd.numPlayers == 3 && theCamera.aspect < 14f / 9f) || gameData.gameSetupFrontEnd.numPlayers == 4))
                || (gameData.showLeaderboard && leaderboardOSD.showingLeaderboard && (gameData.menuStack[gameData.menuStackDepth] == Menu.LevelMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsOverallAndRunningMissionRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsMissionRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsRaceRecordMenu)))
            {
                srSuperGravTitle.gameObject.SetActive(false);
            }
            else
            {
                srSuperGravTitle.gameObject.SetActive(true);
            }
        }
        else
        {
            srSuperGravTitle.gameObject.SetActive(true);
        }

        // These run every frame, loading or not, after the stack and highlights have settled for
        // this frame.
        UpdateMissionOrRaceRecords();
        UpdateViewReplayViewDemoButtons();
        UpdateHelpText();

        if (!isLoading && gameData.menuStack[gameData.menuStackDepth] == Menu.KeyboardSetupMenu)
        {
            keyboardSetup.gameObject.SetActive(true);
        }
        else
        {
            keyboardSetup.gameObject.SetActive(false);
        }

		// The back label's prefix depends on the last used device: a gamepad gets one, a
		// touch-capable device another, anything else a third. The main menu clears the label with
		// null.
		if (gameData.menuStack[gameData.menuStackDepth] != Menu.MainMenu)
		{
            if (inputManager.lastUsedDeviceType == InputManager.LastUsedDeviceType.Gamepad)
            {
                backButtonPixelText.SetText("∫ Back");
            }
            else
            {
                if (inputManager.deviceSupportsTouch)
                {
                    backButtonPixelText.SetText("† Back");
                }
                else
                {
                    backButtonPixelText.SetText("® Back");
                }
            }
		}
		else
		{
			backButtonPixelText.SetText(null);
		}

		if (gameData.menuStack[gameData.menuStackDepth] == Menu.MainMenu)
		{
            // The version text shows only on the main menu and the logo only on the main and
            // credits menus. The activeSelf checks skip SetActive when the state already matches.
            if (!textVersion.gameObject.activeSelf)
            {
                textVersion.gameObject.SetActive(true);
            }
        }
		else
		{
            if (textVersion.gameObject.activeSelf)
            {
                textVersion.gameObject.SetActive(false);
            }
		}

		if (gameData.menuStack[gameData.menuStackDepth] == Menu.MainMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.CreditsMenu)
		{
            if (!srLogo.gameObject.activeSelf)
            {
                srLogo.gameObject.SetActive(true);
            }
        }
		else
		{
            if (srLogo.gameObject.activeSelf)
            {
                srLogo.gameObject.SetActive(false);
            }
        }

        // The achievements and help views are enabled only on their own menus and not while
        // loading.
        if (!isLoading && gameData.menuStack[gameData.menuStackDepth] == Menu.AchievementsMenu)
		{
            if (!achievementsView.gameObject.activeSelf)
            {
                achievementsView.gameObject.SetActive(true);
            }
		}
		else
		{
            if (achievementsView.gameObject.activeSelf)
            {
                achievementsView.gameObject.SetActive(false);
            }
		}
		
        if (!isLoading && gameData.menuStack[gameData.menuStackDepth] == Menu.HelpMenu)
        {
            if (!helpView.gameObject.activeSelf)
            {
                helpView.gameObject.SetActive(true);
                // Help recomputes its layout for the aspect ratio only at the moment it becomes
                // active, not on every frame.
                helpView.UpdateForAspectRatio();
            }
        }
        else
		{
            if (helpView.gameObject.activeSelf)
            {
                helpView.gameObject.SetActive(false);
            }
        }

        UpdateForCreditsView();

        // The gravitation title appears on the level set menus only when that set is offered in
        // the current mode and the screen is at least 1920:1600 (aspect 1.2) wide.
        if (!isLoading && (((gameData.menuStack[gameData.menuStackDepth] == Menu.LevelSetMenu) || (gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsLevelSetMenu)) && (GameData.levelSetIsSupportedInGameMode[(int)gameData.gameSetupFrontEnd.gameMode][(int)LevelSet.Gravitation]) && (theCamera.aspect >= 1920f / 1600f)))
        {
            srGravitationTitle.sprite = spriteGravitationTitle;

            // It grows while the last row is highlighted and shrinks otherwise, at 8 units per
            // second, clamped to 0 to 1; from 0 it reaches full size in 1/8 second.
            if (gameData.menuStack[gameData.menuStackDepth] == Menu.LevelSetMenu && gameData.menuItemHighlighted[(int)Menu.LevelSetMenu] == menuItemsNum[(int)Menu.LevelSetMenu] - 1
                || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsLevelSetMenu && gameData.menuItemHighlighted[(int)Menu.RecordsLevelSetMenu] == menuItemsNum[(int)Menu.RecordsLevelSetMenu] - 1)
            {
                if (gravitationTitleScale < 1)
                {
                    gravitationTitleScale += Time.deltaTime * 8;
                    if (gravitationTitleScale > 1)
                    {
                        gravitationTitleScale = 1;
                    }
                }
            }
            else
            {
                if (gravitationTitleScale > 0)
                {
                    gravitationTitleScale -= Time.deltaTime * 8;
                    if (gravitationTitleScale < 0)
                    {
                        gravitationTitleScale = 0;
                    }
                }
            }

            // Only x and y are scaled; z keeps its current value.
            Vector3 newScale = srGravitationTitle.transform.localScale;
            newScale.x = gravitationTitleScale;
            newScale.y = gravitationTitleScale;
            srGravitationTitle.transform.localScale = newScale;
        }
        else
        {
            // Leaving these menus clears the sprite and resets the scale to 0, so the title grows
            // in again on the next visit.
            srGravitationTitle.sprite = null;
            gravitationTitleScale = 0;
        }

        // Portrait title art is used below aspect 1.2 or when the view is under 309 world units
        // wide (618 / 2 in integer math). E.g. a half-height of 180 at 16:9 gives 640 units, so
        // the landscape art is used.
        if (theCamera.aspect < 1920f / 1600f || theCamera.orthographicSize * theCamera.aspect * 2 < 618 / 2)
        {
            if (srSuperGravTitle.sprite != spriteSuperGravTitlePortrait)
            {
                srSuperGravTitle.sprite = spriteSuperGravTitlePortrait;
            }
        }
        else
        {
            if (srSuperGravTitle.sprite != spriteSuperGravTitleLandscape)
            {
                srSuperGravTitle.sprite = spriteSuperGravTitleLandscape;
            }
        }

        Vector3 position;
        position = srSuperGravTitle.transform.position;
        // The title sits two thirds of the way from the centre of the view to its top.
        position.y = theCamera.orthographicSize * 2 / 3;
        srSuperGravTitle.transform.position = position;
        
        position = backButtonPixelText.transform.position;
        // Corners come from the half-height and aspect: the left edge is -ortho × aspect,
        // truncated, inset by the safe area and overscan. With a half-height of 180, aspect 16:9
        // and no insets, the back label sits at (-314, -174), six units in from the bottom-left
        // corner.
        position.x = (int)(-theCamera.orthographicSize * theCamera.aspect) + gameData.safeAreaSize + gameData.overscanCompensation + 6;
        position.y = -(theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation) + 6;
        backButtonPixelText.transform.position = position;
        
        position = textVersion.transform.position;
        // The version text sits exactly on the inset bottom-left corner, below and left of the
        // back label.
        position.x = (int)(-theCamera.orthographicSize * theCamera.aspect) + gameData.safeAreaSize + gameData.overscanCompensation;
        position.y = -(theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation);
        textVersion.transform.position = position;

        position = srLogo.transform.position;
        // The logo uses the mirrored x for the inset bottom-right corner.
        position.x = (int)(theCamera.orthographicSize * theCamera.aspect) - gameData.safeAreaSize - gameData.overscanCompensation;
        position.y = -(theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation);
        srLogo.transform.position = position;

        // Up and down play the click here for every menu except player setup and handicap,
        // including when wrap-around moved the highlight.
        if (gameData.menuStack[gameData.menuStackDepth] != Menu.PlayerSetupMenu && gameData.menuStack[gameData.menuStackDepth] != Menu.PlayerHandicapMenu)
        {
            if (upKeyDown || downKeyDown)
            {
                PlayButtonClick();
            }
        }

		// Setup and handicap panels are only switched off here; nothing in this method switches
		// them on.
		if (isLoading || gameData.menuStack[gameData.menuStackDepth] != Menu.PlayerSetupMenu)
		{
			for (int playerIndex = 0; playerIndex < playerSetup.Length; playerIndex++)
	    	{
	        	playerSetup[playerIndex].gameObject.SetActive(false);
	    	}
	    }

		if (isLoading || gameData.menuStack[gameData.menuStackDepth] != Menu.PlayerHandicapMenu)
		{
			for (int playerIndex = 0; playerIndex < playerHandicap.Length; playerIndex++)
	    	{
	        	playerHandicap[playerIndex].gameObject.SetActive(false);
	    	}
	    }

        // The map thumbnail shows on the level and record menus.
        if (!isLoading && (gameData.menuStack[gameData.menuStackDepth] == Menu.LevelMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsMissionRecordMenu || gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsRaceRecordMenu))
        {
            goMapThumbnail.SetActive(true);

            if (gameData.menuStack[gameData.menuStackDepth] == Menu.LevelMenu)
			{
                bool levelIsLockedForDemoVersion = gameData.LevelIsLockedForDemoVersion(gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex);
                // On the level menu the lock text blinks on a 30-frame cycle, visible on frames 0
                // to 14 of each cycle and hidden on 15 to 29. The demo lock label takes precedence
                // over the completion lock label.
                if ((Time.frameCount % 30) < (30/2))
				{                    
                    if (levelIsLockedForDemoVersion)
                    {
                        mapDemoLockedPixelText.gameObject.SetActive(true);
                        mapLockedPixelText.gameObject.SetActive(false);
                    }
                    else
                    {
                        mapDemoLockedPixelText.gameObject.SetActive(false);
                        bool levelIsLockedDueToCompletionLevel = gameData.LevelIsLockedDueToCompletionLevel(gameData.gameSetupFrontEnd.gameMode, gameData.gameSetupFrontEnd.levelSet, gameData.gameSetupFrontEnd.levelIndex);
                        mapLockedPixelText.gameObject.SetActive(levelIsLockedDueToCompletionLevel);                            
                    }
				}
				else
				{
                    mapDemoLockedPixelText.gameObject.SetActive(false);
                    mapLockedPixelText.gameObject.SetActive(false);
                }
            }
            else
            {
                mapDemoLockedPixelText.gameObject.SetActive(false);
                mapLockedPixelText.gameObject.SetActive(false);
            }
        }
        else
        {
            goMapThumbnail.SetActive(false);
        }

        // Attract-mode handling runs last, after every menu and view state for this frame has been
        // set.
        UpdateForAttractMode();
	}
}
