using System;

[Serializable]
public struct GameSetup
{
	public GameMode gameMode;
	public LevelSet levelSet;
	public int levelIndex;
	public int numPlayers;
	public int numLives;
	public int numLapsInRace;
	public int numPodsToCollect;
	public int numCrates;
	public bool podsOn;
	public bool weaponsOn;
	public bool shipCollisionsOn;
	public EnemiesSetting enemiesSetting;
}
