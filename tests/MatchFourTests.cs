using UnityEngine;
using Xunit;

// MatchFour as the example plays it: player 1 on the keyboard (the arrow keys), player 2 on the touchscreen (a tap on a column
// moves the chip there, a tap on its own column drops it). Red, player 1, starts every game.
public class MatchFourTests
{
	Board board;
	int column;
	int turn;

	[Fact]
	public void F4OpensMatchFourWherePlayerOneWinsAColumnThenEscapeGoesBack()
	{
		TestSetup.Start();
		Host.LoadFirstScene("FrontEnd");
		Program.Run(2);
		Program.Command("F4");
		Assert.Equal("MatchFour", Host.ActiveSceneName);
		board = Object.FindObjectOfType<Board>();
		Assert.Equal("Match Four", board.textMain.text);
		Assert.Equal("Red: Player 1 (Keyboard)", board.textP1.text);
		Assert.Equal("Yellow: Player 2 (Touchscreen)", board.textP2.text);

		NewGame();
		Play(3, 4, 3, 4, 3, 4);
		Assert.Equal("", board.textMain.text);
		Play(3);
		Assert.Equal("Player 1 WON!", board.textMain.text);
		Assert.Equal("Player 1 wins: 1", board.textP1.text);
		Assert.Equal("Player 2 wins: 0", board.textP2.text);

		Program.Command("Escape");
		Assert.Equal("Match Four", board.textMain.text);
		Program.Command("Escape");
		Assert.Equal("FrontEnd", Host.ActiveSceneName);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TheWinCheckFindsRowsColumnsAndBothDiagonalsAndNothingElse()
	{
		TestSetup.Start();
		Host.LoadFirstScene("MatchFour");
		Program.Run(1);
		board = Object.FindObjectOfType<Board>();

		// None: red R R Y R along the bottom, red three up column 3 capped by yellow, yellow three up column 6.
		NewGame();
		Play(0, 2, 1, 6, 3, 6, 3, 6, 3, 3);
		Assert.Equal("", board.textMain.text);
		Program.Command("Escape");
		Assert.Equal("Match Four", board.textMain.text);

		// Row: yellow along the bottom, columns 0-3.
		NewGame();
		Play(6, 0, 6, 1, 5, 2, 5);
		Assert.Equal("", board.textMain.text);
		Play(3);
		Assert.Equal("Player 2 WON!", board.textMain.text);
		Assert.Equal("Player 2 wins: 1", board.textP2.text);

		// Column: red up column 3.
		NewGame();
		Play(3, 4, 3, 4, 3, 4);
		Assert.Equal("", board.textMain.text);
		Play(3);
		Assert.Equal("Player 1 WON!", board.textMain.text);
		Assert.Equal("Player 1 wins: 1", board.textP1.text);

		// Rising diagonal: red from column 0, row 0 to column 3, row 3.
		NewGame();
		Play(0, 1, 1, 2, 2, 3, 2, 3, 3, 6);
		Assert.Equal("", board.textMain.text);
		Play(3);
		Assert.Equal("Player 1 WON!", board.textMain.text);
		Assert.Equal("Player 1 wins: 2", board.textP1.text);

		// Falling diagonal: red from column 3, row 3 to column 6, row 0.
		NewGame();
		Play(6, 5, 5, 4, 4, 3, 4, 3, 3, 0);
		Assert.Equal("", board.textMain.text);
		Play(3);
		Assert.Equal("Player 1 WON!", board.textMain.text);
		Assert.Equal("Player 1 wins: 3", board.textP1.text);
		Assert.Equal("Player 2 wins: 1", board.textP2.text);
		Assert.Empty(Host.Errors);
	}

	// Return starts a game (letting the last one's chips fall first); the chip starts over the middle column.
	void NewGame()
	{
		Program.Command("Return");
		Program.Run(45);
		column = (board.width - 1) / 2;
		turn = 0;
	}

	// Drops the chips in the columns given, players taking turns, each chip landing before the next move.
	void Play(params int[] columns)
	{
		foreach (int target in columns)
		{
			if (turn == 0)
			{
				for (; column < target; column++)
				{
					Program.Command("RightArrow");
				}
				for (; column > target; column--)
				{
					Program.Command("LeftArrow");
				}
				Program.Command("DownArrow");
			}
			else
			{
				if (column != target)
				{
					Tap(target);
					column = target;
				}
				Tap(target);
			}
			Program.Run(30);
			turn = 1 - turn;
		}
	}

	void Tap(int target)
	{
		Vector3 world = board.srHoleBottomLeft.transform.position;
		world.x += target * board.srHoleBottomLeft.sprite.rect.width;
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Host.SetTouch(0, screen.x, screen.y);
		Program.Run(1);
		Host.ReleaseTouch(0);
		Program.Run(1);
	}
}
