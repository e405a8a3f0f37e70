/// <summary>
/// Holds product name and version constants, with strings decoded once at type initialization;
/// Product and Title decode the same argument.
/// </summary>
[Tag]
internal sealed class ConfigDefaults
{
    public static readonly string Product = StringDecoder.DecodeString(312607342);
    public static readonly string Title = StringDecoder.DecodeString(312607342);
    public static readonly string Version = StringDecoder.DecodeString(312607308);
    public static readonly int MajorVersion = 26;
    public static readonly int MinorVersion = 11;
}
