/// <summary>
/// Holds fixed names and two table sizes, 26 and 9; the default and fallback names are decoded from
/// the same id.
/// </summary>
[LabelAttribute3]
internal sealed class ResourceNames2
{
	private ResourceNames2()
	{
	}

	public static readonly string DefaultResourceName = StringTable.DecodeString(2109498707);

	public static readonly string FallbackResourceName = StringTable.DecodeString(2109498707);

	public static readonly string ResourcePrefix = StringTable.DecodeString(2109498718);

	public static readonly int TableSizeA = 26;

	public static readonly int TableSizeB = 9;
}
