public enum LeaderboardViewMode
{
	Local,
	Global,
	AroundUser,
	Friends,
	Num
}
