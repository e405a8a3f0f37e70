/// <summary>
/// Static product name and version strings, decoded when the type initialises, plus fixed major and
/// minor version numbers.
/// </summary>
[Tag]
internal sealed class RenderDefaults
{
    public static readonly string Product = StringDecoder.DecodeString(312607308);
    public static readonly string Version = StringDecoder.DecodeString(312607342);
    public static readonly string FileVersion = StringDecoder.DecodeString(312607342);
    public static readonly int MajorVersion = 26;
    public static readonly int MinorVersion = 11;
}
