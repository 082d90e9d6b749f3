/*
 * Picks the help line shown at the bottom of the front end for the menu on top of
 * gameData.menuStack and the item highlighted in it through menuItemHighlighted. A switch on the
 * top menu chooses text first, then a chain of separate menu checks follows, and if neither
 * matched, a breadcrumb of player count, mode and level is built from the stack. The chosen string
 * is wrapped to a width taken from the camera, safe area and overscan, then placed at the bottom
 * edge; a null result clears the text. It reads shared GameData, InputManager and KeyboardSetup
 * state and writes only to helpText.
 */
using System;
using UnityEngine;

public partial class FrontEndGUI : MonoBehaviour {

	/// <summary>
	/// The text is rebuilt from scratch on each call, so it follows the current menu, highlight,
	/// connected controllers and settings. helpTextString stays null when no case matches.
	/// </summary>
	void UpdateHelpText () {
		string helpTextString = null;
		
		// While loading, every menu-specific text is skipped, but the breadcrumb fallback below
		// can still fill the line.
		if (!isLoading)	{
			switch (gameData.menuStack[gameData.menuStackDepth])
			{
			case Menu.NumPlayersMenu:
				{
					string numPlayersText = null;
					// Item indices are zero-based, so item 0 means 1 player and item 2 means 3
					// players.
					int numPlayers = gameData.menuItemHighlighted[(int)Menu.NumPlayersMenu] + 1;
					// On touch devices the touchscreen stands in for at most one player, and only
					// in 1 or 2 player modes; 3 or more players need a controller each.
					if (inputManager.deviceSupportsTouch) {
						if (numPlayers == 1) {
							if (inputManager.numGamepadsConnected > 0)
								numPlayersText = "Single player mode using Game Controller 1.\n\nDisconnect all Game Controllers to play using the touchscreen.";
							else
								numPlayersText = "Single player mode using the touchscreen.\n\nConnect a Game Controller at any time to use gamepad input.";
						} else if (numPlayers == 2)	{
							if (inputManager.numGamepadsConnected == 0)
								numPlayersText = "2 player mode using the touchscreen.\n\nPlayer views can be rotated while paused, allowing face-to-face tabletop play.";
							else if (inputManager.numGamepadsConnected == 1)
								numPlayersText = "2 player mode using Game Controller 1 (P1) and the touchscreen (P2).\n\nP1's view can be rotated while paused with ¥";
							else
								numPlayersText = "2 player mode using Game Controllers 1 and 2.\n\nPlayer views can be rotated while paused with ¥";
						} else {
							if (inputManager.numGamepadsConnected == 0)
								numPlayersText = "Connect " + numPlayers + " Game Controllers for " + numPlayers + " player mode.";
							else if (inputManager.numGamepadsConnected < numPlayers) {
								// Example: 4 players with 1 controller needs 3 more; with 3
								// controllers it needs 1, and the singular wording is used.
								int GCsNeeded = numPlayers - inputManager.numGamepadsConnected;
								if (GCsNeeded > 1)
									numPlayersText = "Connect " + GCsNeeded + " more Game Controllers for " + numPlayers + " player mode.";
								else
									numPlayersText = "Connect 1 more Game Controller for " + numPlayers + " player mode.";
							} else
								numPlayersText = numPlayers + " player mode using Game Controllers 1-" + numPlayers + ".\n\nPlayers views can be rotated while paused with ¥";
						}
					}
					else {
						// Without touch the keyboard serves one player. Each connected
						// controller's type name is looked up by its player's inputType.
						if (numPlayers == 1) {
							if (inputManager.numGamepadsConnected > 0)
								numPlayersText = "Single player mode using Game Controller 1 (" + inputManager.inputTypeString[(int)GameData.players[0].inputType] + ") or keyboard.";
							else
								numPlayersText = "Single player mode using keyboard.\n\nConnect a Game Controller at any time to use controller input.";
						} else if (numPlayers == 2) {
							if (inputManager.numGamepadsConnected == 0)
								numPlayersText = "Connect at least 1 Game Controller for 2 player mode.";
							else if (inputManager.numGamepadsConnected == 1)
								numPlayersText = "2 player mode using Game Controller 1 (" + inputManager.inputTypeString[(int)GameData.players[0].inputType] + ") and keyboard.";
							else
								numPlayersText = "2 player mode using Game Controllers 1 and 2 (" + inputManager.inputTypeString[(int)GameData.players[0].inputType] + " and " + inputManager.inputTypeString[(int)GameData.players[1].inputType] + "). Player 1 can also optionally use the keyboard.";
						} else {
							// With no controllers, one fewer than the player count must connect
							// because the keyboard takes the last player: 3 players asks for at
							// least 2.
							if (inputManager.numGamepadsConnected == 0)
								numPlayersText = "Connect at least " + (numPlayers - 1) + " Game Controllers for " + numPlayers + " player mode.";
							else if (inputManager.numGamepadsConnected < numPlayers) {
								// The shortfall here is (numPlayers - 1) minus controllers, since
								// the highlight index equals numPlayers - 1. The outer test keeps
								// connected below numPlayers, so the value is never negative and
								// the three branches cover every case: 3 players with 2
								// controllers gives 0 and the keyboard message, and 4 players with
								// 1 gives 2.
								int GCsNeeded = gameData.menuItemHighlighted[(int)Menu.NumPlayersMenu] - inputManager.numGamepadsConnected;
								if (GCsNeeded > 1)
									numPlayersText = "Connect at least " + GCsNeeded + " more Game Controllers for " + numPlayers + " player mode.";
								else if (GCsNeeded == 1)
									numPlayersText = "Connect at least 1 more Game Controller for " + numPlayers + " player mode.";
								else if (GCsNeeded == 0)
									numPlayersText = numPlayers + " player mode. " + inputManager.numGamepadsConnected + " controllers detected. Player " + numPlayers + " will use the keyboard."; 
							} else
								numPlayersText = numPlayers + " player mode where everyone gets a Game Controller. Player 1 can also optionally use the keyboard.";
						}
						// Only single player without touch gets the quick restart and pause hint
						// appended, with button glyphs picked by the device type used last.
						if (numPlayers == 1) {
							if (inputManager.lastUsedDeviceType == InputManager.LastUsedDeviceType.Gamepad) {
								numPlayersText += " Press ® for Quick Restart (single player only), and † to Pause.";
							} else {
								numPlayersText += " Press ç for Quick Restart (single player only), and ∂ to Pause.";
							}
								
						}
					}
					
					helpTextString = numPlayersText;
				}
				break;
				
			// Only items 1 and 2 carry a warning; item 0 leaves the text null, so the breadcrumb
			// fallback may apply.
			case Menu.RecordsClearRecordsMenu:
				switch (gameData.menuItemHighlighted[(int)Menu.RecordsClearRecordsMenu]) {
				case 1:
					helpTextString = "Really clear ALL Local Top 10 Mission Records and delete ALL Local Mission replays?\n\nWARNING! This cannot be undone.";
					break;
				case 2:
					helpTextString = "Really clear ALL Local Top 10 Race Records and delete ALL Local Race replays?\n\nWARNING! This cannot be undone.";
					break;
				}
				break;
					
			case Menu.RecordsClearRecordConfirmationMenu:
				// The level is named by its set prefix and a one-based number from the front-end
				// setup, so levelIndex 0 reads as 1.
				if (gameData.menuItemHighlighted[(int)Menu.RecordsClearRecordConfirmationMenu] == 1)
					helpTextString = "Really clear " + GameData.levelSetLevelPrefix[(int)gameData.gameSetupFrontEnd.levelSet] + " " + (gameData.gameSetupFrontEnd.levelIndex + 1) + "'s Local Records 2 to 10?\n\nWARNING! This cannot be undone.";
				else if (gameData.menuItemHighlighted[(int)Menu.RecordsClearRecordConfirmationMenu] == 2)
					helpTextString = "Really clear " + GameData.levelSetLevelPrefix[(int)gameData.gameSetupFrontEnd.levelSet] + " " + (gameData.gameSetupFrontEnd.levelIndex + 1) + "'s Local Top 10 and delete its record replay?\n\nWARNING! This cannot be undone.";
				break;
				
			case Menu.RecordsClearRunningRecordConfirmationMenu:
				if (gameData.menuItemHighlighted[(int)Menu.RecordsClearRunningRecordConfirmationMenu] == 1)
					helpTextString = "Really clear the Running Mission's Local Records 2 to 10?\n\nWARNING! This cannot be undone.";
				else if (gameData.menuItemHighlighted[(int)Menu.RecordsClearRunningRecordConfirmationMenu] == 2)
					helpTextString = "Really clear the Running Mission's Local Top 10?\n\nWARNING! This cannot be undone.";
				break;
				
			case Menu.AchievementsMenu:
				helpTextString = "Achievements";
				break;
				
			case Menu.OptionsMenu:
				// This is built before the switch but used only by item 4. Its wording depends on
				// whether the platform supports achievements and leaderboards.
				string onlineLeaderboardsPostingAnyone = null;
				if (gameData.achievementsAndLeaderboardsAreSupported)
					onlineLeaderboardsPostingAnyone = "Which players post to the Google Play Leaderboards. 'Named' means only the player using the signed-in player's name (shown in orange in Player Setup) updates the Leaderboards.";
				else
					onlineLeaderboardsPostingAnyone = "Online Leaderboards are not yet supported on this platform - grab the game on Steam for Achievements and Leaderboards with online replay support!";
				switch (gameData.menuItemHighlighted[(int)Menu.OptionsMenu])
				{
				case 0:
					helpTextString = "Sound effects can be disabled to enjoy just the game's music or external background audio playback.";
					break;
					
				case 1:
					helpTextString = "Setting this to 'Menus' means music will play in the front-end and game results screen, but disabled during gameplay.";
					break;
					
				case 2:
					helpTextString = "When set to 'Small', only record replays under ~1mb are saved. A typical replay is ~150kb, but the theoretical max is ~10mb so this can help reduce storage usage.";
					break;
					
				case 3:
					helpTextString = "'On' means only one entry per name will be used on the Local Top 10 Records. This is great for keeping your friends' best Records long term.";
					break;
					
				case 4:
					helpTextString = onlineLeaderboardsPostingAnyone;
					break;
					
				case 5:
					helpTextString = "These are tiny markers on the edge of the screen that show the direction of other ships, bases, the next race gate and the random pod.";
					break;
					
				case 6:
					helpTextString = "This sets how much the camera looks ahead of a moving ship, from 0-10. Zero fixes the camera to the ship. High values may be disorienting.";
					break;
					
				case 7:
					helpTextString = "Set up custom keyboard controls or reset to the defaults.";
					break;
					
				case 8:
					helpTextString = "Change screen resolution, toggle fullscreen, and compensate for any video overscan.";
					break;
				}
				break;
				
			case Menu.KeyboardSetupMenu:
				// Item 11 is the reset entry. Every other item is a key binding whose prompt
				// changes while keyboardSetup is waiting for a key.
				if (gameData.menuItemHighlighted[(int)Menu.KeyboardSetupMenu] == 11) {
					helpTextString = "Reset the keyboard to the default controls shown in the Help Menu.";
				} else {
					if (keyboardSetup.editingKey == true)
						helpTextString = "Press new key for this input function.";
					else
						helpTextString = "Select to edit key for this input function.";
				}
				break;
				
			case Menu.VideoOptionsMenu:
				switch (gameData.menuItemHighlighted[(int)Menu.VideoOptionsMenu])
				{
				case 0:
					helpTextString = "Change video resolution. Values permitted by the display are shown. Refresh rate is set from system display settings.\n\nThe game's physics updates at 60Hz, so for a smooth gameplay experience set your display refresh rate to 60Hz (or 120Hz).";
					break;
				case 1:
					helpTextString = "Toggles fullscreen mode. For the sharpest, smoothest experience, run at the highest resolution in fullscreen mode @60Hz.";
					break;
				case 2:
					helpTextString = "Allows the camera to scroll past the edge of the map and moves in on-screen info to compensate for displays that overscan.\n\nEnsure you can just about see all four sides of the red box.";
					break;
				}
				break;
				
			case Menu.RecordsLocalOrOnlineMenu:
				// While no player is signed in, any online item (index above 0) shows the sign-in
				// prompt instead of its normal text.
				if (gameData.menuItemHighlighted[(int)Menu.RecordsLocalOrOnlineMenu] > 0 && gameData.APlayerIsSignedIn() == false)
					helpTextString = "Tap to sign in. You may need to sign in with Google Play if this does not work as expected.";
				else {
					switch (gameData.menuItemHighlighted[(int)Menu.RecordsLocalOrOnlineMenu])
					{
					case 0:
						// The wording follows the current option value and points to the opposite
						// setting in Options.
						if (gameData.oneRecordEntryPerGamerTag)
							helpTextString = "The Local Top 10 Records are currently set to only store one entry for each player name. This can be turned off to allow multiple entries in Options.";
						else
							helpTextString = "The Local Top 10 Records currently allows multiple entries for each player name. This can be changed to only have one entry per name in Options.";
						break;
					case 1:
						if (gameData.anyPlayerPostsOnlineRecord)
							helpTextString = "Any player is currently set to update the signed-in player's Online Records (Leaderboards). This can be changed to 'Named' in Options.";
						else
							helpTextString = "Only the player using the signed-in player's name is set to update the Online Records (Leaderboards). This can be changed to 'Anyone' in Options.";
						break;
					case 2:
						helpTextString = "Shows the Achievements";
						break;
					}
				}
				break;
			}
			
			// These menus are checked after the switch as separate tests. None of them is a switch
			// case, so at most one place assigns the text.
			if (gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsGameModeMenu) {
				switch (gameData.menuItemHighlighted[(int)Menu.RecordsGameModeMenu])
				{
				case 0:
					helpTextString = "Mission Records and Leaderboards";
					break;
				case 1:
					helpTextString = "Race Records and Leaderboards";
					break;
				case 2:
					helpTextString = "Achievements";
					break;
				}
			}
			
			if (gameData.menuStack[gameData.menuStackDepth] == Menu.RecordsOverallAndRunningMissionRecordMenu)
			{
				switch (gameData.menuItemHighlighted[(int)Menu.RecordsOverallAndRunningMissionRecordMenu])
				{
				case 0:
					if (gameData.showLeaderboard)
						helpTextString = "Show the individual Mission Leaderboards";
					else
						helpTextString = "Show the individual local Mission Records";
					break;
					
				// When leaderboards are shown, item 1's text depends on showOverallLeaderboard;
				// otherwise item 1 offers the overall leaderboard.
				case 1:
					if (gameData.showLeaderboard)
					{
						if (gameData.showOverallLeaderboard)
							helpTextString = "Show the Running Mission Leaderboard";
						else
							helpTextString = "Show only the local Records";
					}
					else
						helpTextString = "Show the Mission Overall Leaderboard";
					break;
				}
			}
			else if (gameData.menuStack[gameData.menuStackDepth] == Menu.GameModeMenu)
			{
				// The restricted list has only two items, so any highlight other than 0 gets the
				// race text.
				if (showingRestrictedGameModesOnGameModeMenu) {
					if (gameData.menuItemHighlighted[(int)Menu.GameModeMenu] == 0)
						helpTextString = "The main single player and co-op multiplayer game. Earn up to 3 stars on each level for an overall score, or go for a single run running score.\n\nKill all enemies and collect all fixed pods for 2 stars; do so without losing a life for 3 stars.";
					else
						helpTextString = "Single player time trial and Multiplayer race mode. Don't Thrust before 'GO!' to avoid the start penalty.\n\nNote: Only 3-lap race records are saved to the Leaderboards.";
				}
				else {
				
					switch (gameData.menuItemHighlighted[(int)Menu.GameModeMenu])
					{
					case 0:
						helpTextString = "The main single player and co-op multiplayer game. Earn up to 3 stars on each level for an overall score, or go for a single run running score.";
						break;
						
					case 1:
						helpTextString = "Versus mission mode.\n\nInfinite lives with or without enemies. The highest score when all the crates have been returned to base wins.";
						break;
						
					case 2:
						helpTextString = "Race mode. Don't Thrust before 'GO!' to avoid the start penalty.\n\nNote: Only 3-lap race records are saved to the Leaderboards.";
						break;
						
					case 3:
						helpTextString = "Deathmatch mode.\n\nA pure fight to the death to see who can survive the longest.";
						break;
					
					case 4:
						helpTextString = "A race to collect a set number of random powerup pods as they spawn around the level.";
						break;
					}
				}
			}
			else if (gameData.menuStack[gameData.menuStackDepth] == Menu.GameOptionsMenu)
			{
				// Item 0 has no case here, so its line can only come from the breadcrumb fallback.
				switch (gameData.menuItemHighlighted[(int)Menu.GameOptionsMenu])
				{
				case 1:
					helpTextString = "Sets whether enemies are present on the map. Set to 'Off', 'All', or 'Turrets' to only have static turrets.";
					break;
					
				case 2:
					helpTextString = "Sets whether weapons are enabled. This setting is ignored in Dogfight mode where weapons are required.";
					break;
					
				case 3:
					helpTextString = "Sets whether powerup pods are enabled. Some pods are unavailable in certain game modes.";
					break;
					
				case 4:
					helpTextString = "Sets whether player ships collide with each other. Disabling this and weapons is great for pure racing.";
					break;
					
				case 5:
					helpTextString = "Sets player handicaps such as adding weight or spawn powerups. This is great for skill level balancing.";
					break;
				}
			}
			else if (gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerSetupMenu)
			{
				// The shorter variant drops the paragraph break and the Expert sentence. It is
				// used when the view is at most 720 pixels high and more than 2 players are set
				// up.
				if (theCamera.pixelHeight <= 720 && gameData.gameSetupFrontEnd.numPlayers > 2) //short help for 3 players, quad split
					helpTextString = "Changing ship also changes its Mission Base, swapping with an unowned base if needed. To make the ship easier to control, fixed Airbrake is applied in Novice (50%) & Normal (25%).";
				else
					helpTextString = "Changing ship also changes its Mission Base, swapping with an unowned base if needed.\n\nTo make the ship easier to control, fixed Airbrake is applied in Novice (50%) & Normal (25%). Only Expert mode allows full speed.";
			}
			else if (gameData.menuStack[gameData.menuStackDepth] == Menu.PlayerHandicapMenu)
			{
				helpTextString = "Player Handicaps can help balance out the game for players of differing skill.\n\nNOTE: These auto-reset if a name is changed in Player Setup.";
			}
			else if (gameData.menuStack[gameData.menuStackDepth] == Menu.UnlockFullGameMenu)
				helpTextString = "Tap Buy Now to unlock the full game with this single one-off purchase.\n\nYour support is hugely appreciated, so thank-you and enjoy the game!";
		}
		
		//Show single player or MP on non finished menus to keep track of where we are back to
		if (helpTextString == null && gameData.menuStackDepth > 1 && gameData.menuStack[1] == Menu.NumPlayersMenu) {
			// This is reached only when no menu text was chosen and the depth is past 1 with
			// NumPlayersMenu at index 1.
			helpTextString = gameData.gameSetupFrontEnd.numPlayers + " Player ";
			// Deeper menus add detail: past depth 3 the mode name from the single or multiplayer
			// table, and past depth 5 the level. Example: 2 players at depth 6 with levelIndex 2
			// gives "2 Player ", the multiplayer mode name, " | ", the set prefix and 3.
			if (gameData.menuStackDepth > 3) {
				if (gameData.gameSetupFrontEnd.numPlayers == 1)
					helpTextString += GameData.gameModeStringSinglePlayer[(int)gameData.gameSetupFrontEnd.gameMode];
				else
					helpTextString += GameData.gameModeStringMultiPlayer[(int)gameData.gameSetupFrontEnd.gameMode];
				if (gameData.menuStackDepth > 5)
					helpTextString += " | " + GameData.levelSetLevelPrefix[(int)gameData.gameSetupFrontEnd.levelSet] + " " + (gameData.gameSetupFrontEnd.levelIndex + 1);
			}
		}
		
		if (helpTextString != null) {
			Vector3 textPosition = helpText.transform.position;
			
			// The view's half-width (orthographicSize times aspect), less the safe-area and
			// overscan insets, is doubled, so the insets are removed on both sides; a 50 margin is
			// then taken off. Example: orthographicSize 360 at 16:9 with no insets gives 640 * 2 -
			// 50 = 1230.
			float helpTextWidthLimit = (theCamera.orthographicSize * theCamera.aspect - gameData.safeAreaSize - gameData.overscanCompensation) * 2 - 50;
			helpText.pixelLineWidth = (int)helpTextWidthLimit;
			helpText.SetText(helpTextString);
			
			// Text at least 50 narrower than the limit is centred. Wider text, which fills or
			// nearly fills the wrap width, is placed at x = 25 instead.
			if (helpText.numPixelsWide < helpTextWidthLimit - 50) {
				textPosition.x = 0; //centre it
			}
			else {
				textPosition.x = 25;
			}
			// orthographicSize is the half-height, so the text sits at the bottom edge minus the
			// insets. It is raised by numPixelsBelowOrigin so the part below the text origin stays
			// in view.
			textPosition.y = -(theCamera.orthographicSize - gameData.safeAreaSize - gameData.overscanCompensation) - helpText.numPixelsBelowOrigin;
			helpText.transform.position = textPosition;
		}
		else
		{
			// A null string clears whatever help text was shown before.
			helpText.SetText(null);
		}
	}
}
