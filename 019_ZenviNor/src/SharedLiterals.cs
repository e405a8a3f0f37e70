/// <summary>
/// Three read-only strings, each fetched from ResourceStrings2 once when the type initializes.
/// </summary>
[StringValue]
internal sealed class SharedLiterals
{
    public static readonly string PrimaryKey = ResourceStrings2.GetString(-923326498);

    public static readonly string SecondaryKey = ResourceStrings2.GetString(-923327130);

    public static readonly string TertiaryKey = ResourceStrings2.GetString(-923327130);
}
