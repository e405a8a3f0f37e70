/// <summary>
/// Exposes decoded tag strings and two integer limits as static readonly fields. firstTag and
/// secondTag decode the same id, so they are equal.
/// </summary>
[LabelAttribute3]
internal sealed class SpecConstants
{
	public SpecConstants()
	{
	}

	public static readonly string firstTag = StringTable.DecodeString(2109498707);
	public static readonly string secondTag = StringTable.DecodeString(2109498707);
	public static readonly string thirdTag = StringTable.DecodeString(2109498718);
	public static readonly int versionLimit = 26;
	public static readonly int depthLimit = 9;
}
