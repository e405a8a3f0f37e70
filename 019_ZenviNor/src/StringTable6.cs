/// <summary>
/// Holds three lookup strings read from resources once, at type initialization. LookupKeyB and
/// LookupKeyC use the same id, so they are equal.
/// </summary>
[StringValue]
internal sealed class StringTable6
{
	public static readonly string LookupKeyA = ResourceStrings2.GetString(-923326498);

	public static readonly string LookupKeyB = ResourceStrings2.GetString(-923327130);

	public static readonly string LookupKeyC = ResourceStrings2.GetString(-923327130);
}
