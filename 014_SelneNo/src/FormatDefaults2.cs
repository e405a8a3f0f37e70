/// <summary>
/// Holds static read-only names and parameter-count values; each string is decoded once, when the
/// type's static fields are initialised.
/// </summary>
[Tag]
internal sealed class FormatDefaults2
{
    public static readonly string opName = StringDecoder.DecodeString(312607342);

    public static readonly string firstParameterName = StringDecoder.DecodeString(312607342);

    public static readonly string secondParameterName = StringDecoder.DecodeString(312607308);

    public static readonly int Min_param_count = 26;

    public static readonly int Max_param_count = 11;
}
