public enum CrateState
{
	Out,
	Dropping,
	Collecting,
	Collected,
	ReturningToBase,
	ReturnedToBase
}
