/// <summary>
/// Holds three tag strings from the string table, the second and third read from one entry, and two
/// fixed integer limits.
/// </summary>
[Label]
internal static class ConfigConstants
{
	public static readonly string PrimaryTag = StringTable.GetString(1523015174);
	public static readonly string SecondaryTag = StringTable.GetString(1523015396);
	public static readonly string TertiaryTag = StringTable.GetString(1523015396);
	public static readonly int FirstLimit = 26;
	public static readonly int SecondLimit = 10;
}
