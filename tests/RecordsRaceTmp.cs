using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class RecordsRaceTmp
{
	ITestOutputHelper o;
	public RecordsRaceTmp(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void RecordsRaceFly()
	{
		string path = TestSetup.Start();
		Host.LoadFirstScene("FrontEnd");
		Program.Run(2);
		foreach (string c in new[] { "Return", "Return", "Return", "DownArrow", "Return", "Return", "Return", "Return" }) Program.Command(c);
		GameEngine engine = Object.FindObjectOfType<GameEngine>();
		Ship ship = engine.shipManager.shipArray[0];
		bool up = true;
		for (int f = 0; f < 6000 && engine.gameState < GameState.GameOver; f++)
		{
			if (engine.gameState == GameState.GameOn || engine.gameState == GameState.WaitingForStart)
			{
				if (up && ship.y >= 165) up = false;
				if (!up && ship.y < 40) up = true;
				bool thrust = up ? ship.vy < 300 * 4 || ship.y < 165 : ship.vy < -2000;
				if (thrust) Host.PressKey(KeyCode.I); else Host.ReleaseKey(KeyCode.I);
			}
			Program.Run(1);
			if (f % 60 == 0) o.WriteLine(Program.Status() + " vy " + ship.vy + " lap " + ship.lap + " gate " + ship.gateIndex);
		}
		Host.ReleaseKey(KeyCode.I);
		o.WriteLine(Program.Status() + " raceTime " + ship.raceTime);
	}
}
