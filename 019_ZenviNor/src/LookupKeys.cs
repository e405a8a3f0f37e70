/// <summary>
/// Exposes three key strings that are resolved once. SecondaryKey and TertiaryKey read the same
/// resource id, so they hold equal strings.
/// </summary>
[StringValue]
internal sealed class LookupKeys
{
    public static readonly string PrimaryKey = ResourceStrings2.GetString(-923326498);
    public static readonly string SecondaryKey = ResourceStrings2.GetString(-923327130);
    public static readonly string TertiaryKey = ResourceStrings2.GetString(-923327130);
}
