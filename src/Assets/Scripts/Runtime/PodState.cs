public enum PodState
{
	Inactive,
	Active,
	SeekingShip
}
