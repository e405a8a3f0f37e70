/// <summary>
/// Exposes three strings, each loaded from ResourceStrings2 by numeric key once, when the type
/// initializes.
/// </summary>
[StringValue]
internal sealed class StringConstants
{
    public static readonly string FontBitmapFormat = ResourceStrings2.GetString(-923326498);

    public static readonly string FontBitmapData = ResourceStrings2.GetString(-923327130);

    public static readonly string FontBitmapDataAlternate = ResourceStrings2.GetString(-923327130);
}
