public enum MapType
{
	Classic,
	Tiled
}
