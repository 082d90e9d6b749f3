public enum GameMode
{
	MissionCoop,
	MissionVersus,
	Race,
	Dogfight,
	PodHunter
}
