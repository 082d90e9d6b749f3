using System;

[Serializable]
public struct RunningMissionRecord
{
	public int score;
	public int stars;
	public int numLevelsCompleted;
	public int numLevelsCleared;
	public int numLevelsAced;
	public int weaponsFirstUsedOnLevel;
	public int numPlayers;
	public string gamerTags;
}
