/// <summary>
/// Exposes three string keys, each read once from the resource table when the type is initialized.
/// </summary>
[StringValue]
internal sealed class LookupKeys2
{
	public static readonly string PrimaryKey = ResourceStrings2.GetString(-923327130);

	public static readonly string SecondaryKey = ResourceStrings2.GetString(-923327130);

	public static readonly string TertiaryKey = ResourceStrings2.GetString(-923326498);
}
