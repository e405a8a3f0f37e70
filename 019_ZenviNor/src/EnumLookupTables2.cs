/// <summary>
/// Looks up a ColorCode's code and label by indexing static arrays with its integer value.
/// </summary>
internal sealed class EnumLookupTables2
{
	private static string[] labels;

	private static int[] codes;

	public static int GetCode(ColorCode value)
	{
		return codes[(int)value];
	}

	public static string GetLabel(ColorCode value)
	{
		return labels[(int)value];
	}
}
