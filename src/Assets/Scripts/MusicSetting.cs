public enum MusicSetting
{
	Off,
	MenusOnly,
	All,
	Num
}
