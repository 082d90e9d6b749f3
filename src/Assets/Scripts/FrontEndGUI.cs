/*
 * Holds the front end's scene references, per-menu item counts and layout fields, and prepares
 * them once in Start. Start binds the GameData and InputManager singletons, the camera and both
 * audio sources, trims some menu item counts and counts the supported game modes per level set. It
 * then rebuilds any menu stack kept in GameData by pushing each saved entry again, refreshes the
 * map thumbnail, record and leaderboard, and may start one social sign-in.
 */
using UnityEngine;

public partial class FrontEndGUI : MonoBehaviour {
	
	public SpriteRenderer		srSuperGravTitle;
	public Sprite				spriteSuperGravTitleLandscape,
								spriteSuperGravTitlePortrait;
	public SpriteRenderer		srGravitationTitle;
	public Sprite				spriteGravitationTitle;
	float						gravitationTitleScale;

	public PixelText			backButtonPixelText;
	
	public GameObject			goMapThumbnail;
	public SpriteRenderer		srMapThumbnail,
								srMapThumbnailRacingLine;
	public PixelText			mapDemoLockedPixelText,
								mapLockedPixelText;
	public Sprite[]				missionMapThumbnails,
								raceMapThumbnails,
								raceMapThumbnailRacingLines,
								dogfightMapThumbnails,
								gravitationMapThumbnails,
								gravitationMapRacingLines;
	public Color[]				colMissionMaps,
								colRaceMaps,
								colDogfightMaps,
								colGravitationBigMaps;
	bool						showingRestrictedGameModesOnGameModeMenu;

	public PixelText			textVersion;
	public SpriteRenderer		srLogo;

	public MissionStarsOSD		missionStarsOSD;

	public GameObject			goRaceRecord;
	public TimeOSD				raceRecordTimeOSD;
	public PixelText			raceRecordGamerTagPixelText;
	
	public LeaderboardOSD		leaderboardOSD;
	
	public GameObject			goViewReplayOrDemo;
	public PixelText			viewReplayPixelText,
								viewDemoPixelText;
	public SpriteRenderer		srDemoCountdownBar;

	public PixelText			helpText;
	
	public KeyboardSetup		keyboardSetup;
	public AchievementsView		achievementsView;
	public HelpView				helpView;
	public CreditsView			creditsView;
	
	int							overscanVideoOptionsMenuItemIndex;

	public PlayerSetup[]		playerSetup;
	
	public PlayerHandicap[]		playerHandicap;
	
	public EdgeBorderSet		edgeBorderSet;

	bool						isLoading,
								playReplayOnTempDataUpdate;
		
	GameData	 				gameData;
	InputManager				inputManager;
	Camera 						theCamera;
	AudioSource					audioSourceMusic,
								audioSourceSoundFX;
	
	public AudioClip 			audioButton,
								audioClearRecords,
								audioLevelIsLocked,
								audioTitleMusic,
								audioRecordsMusic,
								audioCreditsMusic;
	
	/// <summary>
	/// This holds the item count for each menu, indexed by (int)Menu; Start lowers some entries.
	/// </summary>
	int[]						menuItemsNum = new int[] {6, 3, 3, 2, 3, 3, 3, 3, 3, 3, 1, 9, 12, 3, 1, 1, 2, 4, 1, 5, 4, 3, 6, 1, 1};
	/// <summary>
	/// For each of the 5 level sets, this holds how many of the 4 game modes support it; Start
	/// fills it.
	/// </summary>
	int[]						menuItemsNumForLevelSetMenus = new int[5];
	
	int							buttonWidth,
								buttonWidthLong,
								buttonHeight,
								buttonGap;
	
	bool						optionsWereChanged;
	
	public DemoReplays			demoReplaysPrefab;

	TouchScreenKeyboard			touchScreenKeyboard;
	int							playerIndexUsingTouchScreenKeyboard;

	int							attractModeTimer;

	void Start () {
		
		gameData = GameData.Instance;
		inputManager = InputManager.Instance;

		theCamera = GetComponent<Camera>();
		
		// The two AudioSource components are told apart by their order on the object, indexed
		// through AudioSourceType.
		AudioSource[] audioSources = GetComponents<AudioSource>();
		audioSourceMusic = audioSources[(int)AudioSourceType.Music];
		audioSourceSoundFX = audioSources[(int)AudioSourceType.SoundEffects];
		
		PlayOrStopTitleTrackFromMusicSetting();
	
		attractModeTimer = gameData.attractModeTimeoutShort;
		
		optionsWereChanged = false;
		
		gameData.ResetCurrentRunningMissionRecord();

		// This is read before any counts are trimmed, so the overscan entry is the last item of
		// the untrimmed video options menu.
		overscanVideoOptionsMenuItemIndex = menuItemsNum[ (int)Menu.VideoOptionsMenu ] - 1;
		
		// Each decrement removes one item from the end of a menu's count: two from OptionsMenu and
		// one from RecordsGameModeMenu.
		menuItemsNum[ (int)Menu.OptionsMenu ] --;
		menuItemsNum[ (int)Menu.OptionsMenu ] --;

		menuItemsNum[ (int)Menu.RecordsGameModeMenu ] --;

		
		// A set's count is the number of true entries in its row of levelSetIsSupportedInGameMode.
		// Example: a set supported in 3 of the 4 modes gets 3.
		for( int i = 0; i < 5; i ++ ){
		
			int numAvailable = 0;
			for( int j = 0; j < 4; j ++ ){
			 
				if( GameData.levelSetIsSupportedInGameMode[ i ][ j ] )
					numAvailable ++;
			}
		
			menuItemsNumForLevelSetMenus[ i ] = numAvailable;
		}

		textVersion.SetText( GameData.versionString );
		
		gameData.skipTitleScroll = true;
				
		Cursor.visible = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// A stack left in GameData is rebuilt by zeroing the depth and pushing entries 1 through
		// the old depth in order. Index 0 is left as it was, and PushMenu runs again for each
		// entry.
		if( gameData.menuStackDepth > 0 ){

			int restoreStackDepth = gameData.menuStackDepth;
			gameData.menuStackDepth = 0;
		
			for( int i = 1; i <= restoreStackDepth; i ++ ){

				PushMenu( gameData.menuStack[i], false );
			}
		}

		SetMapThumbnailAndRecordAndLeaderboard();
		
		//if the player is not signed in and has never tried
		if( gameData.achievementsAndLeaderboardsAreSupported && !gameData.APlayerIsSignedIn() && !gameData.attemptedReSignInAfterFailure ){
			
			//trigger the system login screen now (if needed) rather than waiting until later
			gameData.DoSocialAuthentication();

			//this means at most one system dialog per play session at start
			gameData.attemptedReSignInAfterFailure = true;
		}
	}
}
