/// <summary>
/// Holds five strings, each loaded once from ResourceStrings2 when the class initializes;
/// PrimaryKey and SecondaryKey come from the same resource id.
/// </summary>
[StringValue]
internal sealed class LookupKeys5
{
	public static readonly string PrimaryKey = ResourceStrings2.GetString(-923327130);

	public static readonly string SecondaryKey = ResourceStrings2.GetString(-923327130);

	public static readonly string TertiaryKey = ResourceStrings2.GetString(-923326498);

	public static readonly string QuaternaryKey = ResourceStrings2.GetString(-923558314);

	public static readonly string QuinaryKey = ResourceStrings2.GetString(-923526744);
}
