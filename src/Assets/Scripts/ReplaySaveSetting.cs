public enum ReplaySaveSetting
{
	Off,
	Small,
	All,
	Num
}
