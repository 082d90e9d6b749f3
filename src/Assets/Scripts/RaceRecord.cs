using System;

[Serializable]
public struct RaceRecord
{
	public int raceTime;
	public string gamerTag;
	public int numPlayers;
	public string gamerTags;
}
