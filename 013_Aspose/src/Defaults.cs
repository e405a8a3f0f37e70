/// <summary>
/// Holds fixed names looked up from the string table, the first two from the same entry, plus two
/// integer thresholds.
/// </summary>
[MarkerAttribute3]
internal sealed class Defaults
{
	private Defaults()
	{
	}

	public static readonly string PrimaryName = StringTable.Get(2013296841);
	public static readonly string SecondaryName = StringTable.Get(2013296841);
	public static readonly string TertiaryName = StringTable.Get(2013296855);
	public static readonly int ThresholdA = 22;
	public static readonly int ThresholdB = 3;
}
