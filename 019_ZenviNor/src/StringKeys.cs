/// <summary>
/// Three static strings resolved from resources at type initialization; PrimaryKey and SecondaryKey
/// use the same resource id.
/// </summary>
[StringValue]
internal sealed class StringKeys
{
    public static readonly string PrimaryKey = ResourceStrings2.GetString(-923327130);

    public static readonly string SecondaryKey = ResourceStrings2.GetString(-923327130);

    public static readonly string TertiaryKey = ResourceStrings2.GetString(-923326498);
}
