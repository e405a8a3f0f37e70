/// <summary>
/// Static product name and version strings, decoded at type initialization, with fixed major and
/// minor numbers.
/// </summary>
[TagAttribute]
internal sealed class Constants2
{
    public static readonly string ProductName = StringDecoder.DecodeString(312607308);
    public static readonly string Version = StringDecoder.DecodeString(312607342);
    /// <summary>
    /// Uses the same encoded id as Version.
    /// </summary>
    public static readonly string FileVersion = StringDecoder.DecodeString(312607342);
    public static readonly int MajorVersion = 26;
    public static readonly int MinorVersion = 11;
}
