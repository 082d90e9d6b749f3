public enum EnemiesSetting
{
	Off,
	TurretsOnly,
	All,
	Num
}
