/// <summary>
/// Static read-only values: three strings looked up in StringTable by numeric key when the type
/// initializes, and two integer limits.
/// </summary>
[Label]
internal sealed class DecoderDefaults
{
	private DecoderDefaults()
	{
	}

	public static readonly string encodedTextOne = StringTable.GetString(1523015174);

	public static readonly string encodedTextTwo = StringTable.GetString(1523015396);

	/// <summary>
	/// Uses the same key as encodedTextTwo.
	/// </summary>
	public static readonly string encodedTextThree = StringTable.GetString(1523015396);

	public static readonly int ScanLimit = 26;

	public static readonly int ScanStep = 10;
}
