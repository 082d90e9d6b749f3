public enum CrateType
{
}
