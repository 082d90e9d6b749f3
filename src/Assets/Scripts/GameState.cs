public enum GameState
{
	RaceCountdownBegin,
	RaceCountdown3,
	RaceCountdown2,
	RaceCountdown1,
	RaceCountdownGO,
	WaitingForStart,
	GameOn,
	GameOver
}
