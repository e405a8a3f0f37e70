/// <summary>
/// A collection of constants.
/// </summary>
[Tag]
internal sealed class Defaults6
{
    /// <summary>
    /// The header text.
    /// </summary>
    public static readonly string HeaderText = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// The footer text.
    /// </summary>
    public static readonly string FooterText = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// The version text.
    /// </summary>
    public static readonly string VersionText = StringDecoder.DecodeString(312607308);

    /// <summary>
    /// The primary length.
    /// </summary>
    public static readonly int PrimaryLength = 26;

    /// <summary>
    /// The secondary length.
    /// </summary>
    public static readonly int SecondaryLength = 11;
}
