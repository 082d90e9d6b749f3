using UnityEngine;
using Xunit;

public class FrontEndTests
{
	[Fact]
	public void TitleGrowsWaitsAndHandsOverToTheFrontEnd()
	{
		TestSetup.Start();
		Host.LoadFirstScene("TitleScreen");
		TitleScreen titleScreen = Object.FindObjectOfType<TitleScreen>();

		Program.Run(6);
		Assert.InRange(titleScreen.title.transform.localScale.x, 0.2f, 0.8f);
		Program.Run(60);
		Assert.Equal(1f, titleScreen.title.transform.localScale.x);
		Assert.Equal("TitleScreen", Host.ActiveSceneName);

		Program.Run(180);
		GameData gameData = GameData.Instance;
		Assert.Equal("FrontEnd", Host.ActiveSceneName);
		Assert.Equal(FrontEndGUI.Menu.MainMenu, gameData.menuStack[gameData.menuStackDepth]);
		Assert.Equal(InputManager.InputType.Keyboard, GameData.players[0].inputType);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void AnOptionIsSavedAndLoadedThroughGameData()
	{
		string path = TestSetup.Start();
		Host.LoadFirstScene("FrontEnd");
		GameData gameData = GameData.Instance;
		bool soundEffectsOn = gameData.soundEffectsOn;

		Program.Command("DownArrow");
		Program.Command("DownArrow");
		Program.Command("Return");
		Assert.Equal(FrontEndGUI.Menu.OptionsMenu, gameData.menuStack[gameData.menuStackDepth]);
		Program.Command("Return");
		Assert.Equal(!soundEffectsOn, gameData.soundEffectsOn);
		Program.Command("Escape");
		Assert.Equal(FrontEndGUI.Menu.MainMenu, gameData.menuStack[gameData.menuStackDepth]);
		Assert.Empty(Host.Errors);

		TestSetup.Restart(path);
		Host.LoadFirstScene("FrontEnd");
		Assert.Equal(!soundEffectsOn, GameData.Instance.soundEffectsOn);
	}
}
