/// <summary>
/// Holds format constants as static readonly fields: three marker strings read from the string
/// table and two integer sizes. The private constructor prevents instances.
/// </summary>
[LabelAttribute3]
internal sealed class FormatConstants
{
    private FormatConstants()
    {
    }

    public static readonly string HeaderMarker = StringTable.DecodeString(2109498707);

    public static readonly string TrailerMarker = StringTable.DecodeString(2109498707);

    public static readonly string EncodingMarker = StringTable.DecodeString(2109498718);

    public static readonly int ReservedLength = 26;

    public static readonly int DefaultPadding = 9;
}
