/// <summary>
/// Three strings are fetched once from resource lookups when the type initializes, and the second
/// and third use the same key.
/// </summary>
[StringValue]
internal sealed class StringTable
{
	public static readonly string FirstValue = ResourceStrings2.GetString(-923326498);

	public static readonly string SecondValue = ResourceStrings2.GetString(-923327130);

	public static readonly string ThirdValue = ResourceStrings2.GetString(-923327130);
}
