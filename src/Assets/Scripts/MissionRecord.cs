using System;

[Serializable]
public struct MissionRecord
{
	public int stars;
	public int score;
	public int numPlayers;
	public string gamerTags;
}
