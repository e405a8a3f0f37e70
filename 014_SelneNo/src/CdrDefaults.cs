#if NET10_0_OR_GREATER
#nullable enable
#endif

[Tag]
internal sealed class CdrDefaults
{
    public static readonly string primaryKeyText = StringDecoder.DecodeString(312607308);
    public static readonly string secondaryKeyText = StringDecoder.DecodeString(312607342);
    public static readonly string tertiaryKeyText = StringDecoder.DecodeString(312607342);
    public static readonly int DefaultWidth = 26;
    public static readonly int DefaultHeight = 11;
}
